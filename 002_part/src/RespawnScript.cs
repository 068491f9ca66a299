/*
 * Queues dead balls and revives them after GamePlayOptions.RespawnTimeForBalls, choosing where
 * each one reappears. Awake collects every object tagged BallRespawnPoint into static lists sorted
 * by RespawnPoint.commandNumber, and a repeating 0.2 s timer ages the queue. Offline, the spot is
 * picked at revival time from team and neutral points away from other balls. Online, the spot is
 * requested from the server when the ball is queued; the server draws it from a shuffled index
 * pool, and the answer waits in the queued NetRespawnInfo until the timer fires. After placement,
 * enemies go back to the AI, and player balls go to NetWarBallManager or WarBallManager.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public class RespawnPoint : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// 0 marks a neutral point, -1 a blue point, and any other value a red point.
	/// </summary>
	public int commandNumber;
}

public class RespawnInfo
	{
		/// <summary>
		/// The ball to revive and the seconds it has spent in the queue.
		/// </summary>
		public GameObject @object;
		public float timer;
	}

public class NetRespawnInfo : RespawnInfo
	{
		public NetworkViewID objectViewID;
		public Vector3 newPosition;
		/// <summary>
		/// Set when the server's chosen position arrives; revival uses newPosition only if this is
		/// true.
		/// </summary>
		public bool positionReceived;
		
		public NetRespawnInfo (GameObject ballObject)
		{
			@object = ballObject;
			objectViewID = ballObject.networkView.viewID;
			newPosition = Vector3.zero;
			positionReceived = false;
			timer=0;
		}
	}
	
public class RespawnScript : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Filled once in Awake and indexed by the numbers in RespawnShuffleForNet, so its order must
	/// stay fixed.
	/// </summary>
	static public Array RespawnPoints;
	static public int lastRespawnPoint =0;

	Array respawnQueue;
	
	
	//THIS ARRAYS WOULD BE UPDATE WHEN RESPAWN	
	static public Array activeRedPoints;
	static public Array activeBluePoints;
	static public Array activeNeytralPoints;

	public void Awake()
	{
		RespawnPoints = new Array();
		activeRedPoints = new Array();
		activeBluePoints = new Array();
		activeNeytralPoints = new Array();
		
		GameObject [] temp = GameObject.FindGameObjectsWithTag("BallRespawnPoint");
		foreach (GameObject enemyTemp in temp)
		{
			RespawnPoints.Add(enemyTemp.transform);
			
			RespawnPoint tempScript = (RespawnPoint) enemyTemp.GetComponent(typeof(RespawnPoint));
			if (tempScript.commandNumber == 0) activeNeytralPoints.Add(enemyTemp.transform);
			else if (tempScript.commandNumber == -1) activeBluePoints.Add(enemyTemp.transform);
			else activeRedPoints.Add(enemyTemp.transform);	
		}

		respawnQueue = new Array();
		// Ticks every 0.2 s, and RespawnTimer adds exactly this step to each timer, so the two
		// values must match.
		InvokeRepeating("RespawnTimer", 0.2f, 0.2f);
	}
	
	/// <summary>
	/// Server-side pool of point indices not yet handed out in the current round.
	/// </summary>
	static public Array RespawnShuffleForNet;
	
	public void Start()
	{
		// Only the server draws positions, so only the server needs the pool.
		if (Network.isServer == true)
			createNewShuffleArray();
	}
	
	public void instantiateNewObject ( GameObject ballObject )
	{
		if (NetworkOptions.isNetworkGame == false)
		{
			RespawnInfo ballInfo = new RespawnInfo();
			ballInfo.@object = ballObject;
			ballInfo.timer = 0;
			respawnQueue.Add(ballInfo);	
		}
		else
		{
			NetRespawnInfo netBallInfo = new NetRespawnInfo(ballObject);
			respawnQueue.Add(netBallInfo);
			// The position is requested at death rather than at revival, so the server's reply has
			// the whole respawn delay to arrive.
			getNextRespawnNETPointFor(ballObject.networkView.viewID);
		}
	}
	
	static public Vector3 getNextPointForTeam (int teamNumber)
	{
		//IN COMMANDS GANE WE HAVE TO ADD POINTS FOR DIFFERENT TEAMS		
		Array avaliablePoints = new Array((IEnumerable) activeNeytralPoints);
		if(teamNumber == 1)  avaliablePoints = avaliablePoints.Concat(activeRedPoints);
		else if(teamNumber == -1)  avaliablePoints = avaliablePoints.Concat(activeBluePoints);
		else avaliablePoints = avaliablePoints.Concat(activeRedPoints,activeBluePoints);

		// Kept so there is a fallback when every candidate is blocked.
		Array avaliablePointsCopy = new Array((IEnumerable) avaliablePoints);
		
		//DELETE POINTS FROM LIST OF FREE POLINTS THAT OCCUPACED BY ENEMIES AND BOTS		
		GameObject[] playerGameObjects = GameObject.FindGameObjectsWithTag("Player");
		GameObject[] enemyGameObjects = GameObject.FindGameObjectsWithTag("Enemy");
		Array enemyBallObjects = new Array();
		enemyBallObjects = enemyBallObjects.Concat(playerGameObjects, enemyGameObjects);
		
		// Each tagged ball removes at most one point: the first candidate still listed that lies
		// closer than deletionForRespawnRadius.
		foreach (GameObject enemyObject in enemyBallObjects)
		{
			for(int i=0; i<avaliablePoints.length; i++)
			{
				Transform tempTransform = (Transform) avaliablePoints[i];
				
				if(Vector3.Distance(enemyObject.transform.position, tempTransform.position) >= GamePlayOptions.deletionForRespawnRadius) continue;
				
				avaliablePoints.RemoveAt(i);
				break;
			}
		}
			
		// If every point is blocked, all candidates are restored, so a ball may appear next to
		// another ball rather than not appear at all.
		if(avaliablePoints.length == 0)
		{
		    Debug.Log("NO TEAM POINTS FOR RESPAWN!!!!!");
			avaliablePoints = new Array((IEnumerable) avaliablePointsCopy);
		}
		
		int rndNum=Random.Range(0, avaliablePoints.length);
		Transform bestChoice = (Transform) avaliablePoints[rndNum];
		return bestChoice.position;
	}

	public void RespawnTimer()
	{
		// After an entry is removed, stepping i back keeps the next entry from being skipped. An
		// entry revives on the first tick after its summed time exceeds the limit, so the real
		// wait is rounded up to the next 0.2 s step.
		for (int i=0; i<respawnQueue.length; i++)
		{
			RespawnInfo ballInfo = (RespawnInfo) respawnQueue[i];
			
			ballInfo.timer += 0.2f;
			
			if(ballInfo.timer > GamePlayOptions.RespawnTimeForBalls)
			{
				respawnQueue.RemoveAt(i);
				i--;
					
				_instantiateNewObject(ballInfo.@object, ballInfo);
			}
		}
	}
		
	public void _instantiateNewObject (GameObject enemyObject, RespawnInfo respInfo)
	{
		// Skips an entry whose ball was destroyed while it waited.
		if (enemyObject == null) return;

		if (NetworkOptions.isNetworkGame == false)
		{
			if (GamePlayOptions.isDominationGame == true || GamePlayOptions.isTeamDeathmatch == true)
			{
				BallHealthSystem healthScript = (BallHealthSystem) enemyObject.GetComponent(typeof(BallHealthSystem));
				enemyObject.transform.position = getNextPointForTeam(healthScript.teamNumber);
			}
			else enemyObject.transform.position = getNextPointForTeam(0);
		}
		else
		{ 
			// Online, only the owner moves its ball. If the server's reply never arrived, the ball
			// revives where it died.
			if (enemyObject.networkView.isMine == true)
			{
				if ((respInfo as NetRespawnInfo).positionReceived == true)
					enemyObject.transform.position = (respInfo as NetRespawnInfo).newPosition;
				else Debug.Log(enemyObject.name + " don't receive position from server");	
			}
		}
		

		// Enemies rejoin AI tracking and get their fade here; player balls get theirs from the
		// manager's Rebirth.
		if (enemyObject.tag == "Enemy")
		{
			GameSingleton.AIM.addEnemyObject (enemyObject);
			GameSingleton.FM.CreateFade (enemyObject.transform.position + new Vector3(0, 0.7f, 0), enemyObject.transform);
		}
		else if (NetworkOptions.isNetworkGame == true)
		{
			NetWarBallManager netBallManager = (NetWarBallManager) FindObjectOfType(typeof(NetWarBallManager));
			netBallManager.StartCoroutine_Auto (netBallManager.Rebirth(enemyObject));
		}
		else
		{
			WarBallManager ballManager = (WarBallManager) FindObjectOfType(typeof(WarBallManager));
			ballManager.Rebirth();
		}
		
		// Hides the three effect children that reactivation switched back on. For remote online
		// balls, the delayed activation in NetWarBallManager.Rebirth hides them again later.
		enemyObject.transform.Find ("Body").Find ("fx_shuriken").gameObject.active=false;
		enemyObject.transform.Find ("Body").Find ("fx_devil").gameObject.active=false;
		enemyObject.transform.Find ("Body").Find ("fx_god").gameObject.active=false;		
	}

	public void createNewShuffleArray()
	{
		RespawnShuffleForNet = new Array();
		Array zeroShuffleArray = new Array();
		
		// Fills the indices 0 to n-1, then moves them out in random order into
		// RespawnShuffleForNet; with 3 points, one possible result is 2, 0, 1.
		for (int i=0; i < RespawnPoints.length; i++) zeroShuffleArray[i] = i;
		for (int num; zeroShuffleArray.length > 0; RespawnShuffleForNet.Add(zeroShuffleArray[num]), zeroShuffleArray.RemoveAt(num))
		num=Random.Range(0, zeroShuffleArray.length);
	}
	
	/// <summary>
	/// Finds the queued ball by view ID and stores the position; a reply for a ball no longer in
	/// the queue is only logged. Every queue entry is cast to NetRespawnInfo, so this is meant for
	/// online games only.
	/// </summary>
	public void UpdateRespawnQueueWithPosition ( NetworkViewID ballViewID, Vector3 newPosition )
	{
		for (int i=0; i<respawnQueue.length; i++)
		{
			NetRespawnInfo netBallInfo = (NetRespawnInfo) respawnQueue[i];
			if(netBallInfo.objectViewID == ballViewID)
			{
				netBallInfo.newPosition = newPosition;
				netBallInfo.positionReceived = true;
				return;
			}	
		}
		
		Debug.Log("ballViewID "+ ballViewID + " wasn't found in respawnQueue!!!");
	}

	public void getNextRespawnNETPointFor (NetworkViewID ballViewID)  //from client to other
	{
		if (Network.isServer == true)
			UpdateRespawnQueueWithPosition(ballViewID, getNextPositionOnServer());
		else
			networkView.RPC("RPCGetNextPointFromServer", RPCMode.Server, ballViewID);
	}
	
	/// <summary>
	/// Removing the used index means no point repeats until every point has been handed out, and
	/// the pool refills when it is empty. With 4 points, four requests return four different points
	/// before any point repeats.
	/// </summary>
	public Vector3 getNextPositionOnServer ()
	{
		int randomNumber = Random.Range(0, RespawnShuffleForNet.length);
		int myPosNumber = (int) RespawnShuffleForNet[randomNumber];
		
		Vector3 newPosition = ((Transform) RespawnPoints[myPosNumber]).position;
		
		RespawnShuffleForNet.RemoveAt(randomNumber);
		if (RespawnShuffleForNet.length == 0)
			createNewShuffleArray();
		
		return newPosition;		
	}
	
	//************** NET COMMANDS
	
	//******** RPC ACTUALY

	[RPC]
	public void RPCGetNextPointFromServer (NetworkViewID ballViewID, NetworkMessageInfo info)
	{
		Vector3 newPosition = getNextPositionOnServer();
		// The reply goes only to the client that asked, with the vector sent as three floats.
		networkView.RPC("RPCUpdatePositionOnClient", info.sender, ballViewID, newPosition.x, newPosition.y, newPosition.z);
	}	
	
	[RPC]
	public void RPCUpdatePositionOnClient (NetworkViewID ballViewID, float posX, float posY, float posZ)
	{
		UpdateRespawnQueueWithPosition(ballViewID, new Vector3(posX, posY, posZ));
	}		

	//*******
}
