/*
 * Synchronizes a networked ball. The owning instance regularly queues its pose on TCPSendThread,
 * along with any shots collected through addNewShoot. Every instance replays shots queued by
 * CreateNewRemoteShoot on a timer. Awake caches components and removes the halos that do not fit
 * the game mode, Start schedules the timers, and OnNetworkInstantiate turns NetworkRigidbody,
 * health and bot components on or off depending on ownership. Relay methods on the server forward
 * poses and shots by RPC to the other war balls only, skipping the sender and balls owned locally.
 * Initial placement is a handshake: a client asks the server for a respawn point, and the server
 * answers only that player.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class RigidAssign : MonoBehaviour
{
	public NetworkManager NM;
	public NetworkRigidbody NR;

	private Array shoots;
	private Array remoteShoots;

	public WeaponScript weaponScript;
	
	public int RPCCounterSend;
	
	/// <summary>
	/// Smallest move, in world units, that counts as a pose change when deciding whether to bump
	/// sendCounter.
	/// </summary>
	private float EPS = 0.1f;
	private CharacterController character;
	private Vector3 lastSentPosition;
	private Quaternion lastSentRotation;
	private Vector3 lastSentVelocity;
	/// <summary>
	/// Recipients for the relay methods; stays empty from Awake until updateWarBalls fills it.
	/// </summary>
	private GameObject[] warBalls;
	
	public bool initialPositionSet;
	
	/// <summary>
	/// Bumped only when the pose changed by more than EPS or 3 degrees, while a packet still goes
	/// out every tick; consecutive packets with the same value therefore mean the ball held still.
	/// </summary>
	private long sendCounter;

	/// <summary>
	/// Queues a shot on the owner; it is sent on the next send tick, in insertion order.
	/// </summary>
	public virtual void  addNewShoot( ShootInformation shoot)
	{
		shoots.Add(shoot);
	}

	public virtual void  Awake()
	{
		initialPositionSet = false;
		
		RPCCounterSend = 0;
		
		NM = ((NetworkManager)(FindObjectOfType(typeof(NetworkManager))));
		NR = ((NetworkRigidbody)(GetComponent("NetworkRigidbody")));
		shoots = new Array();
		remoteShoots = new Array();
		// Starts as an empty built-in array, so the relay loops run zero times before
		// updateWarBalls is called.
		warBalls = (GameObject[])(new Array().ToBuiltin(typeof(GameObject)));
		character = ((CharacterController)(gameObject.GetComponent(typeof(CharacterController))));
		lastSentPosition = Vector3.zero;
		lastSentRotation = Quaternion.identity;
		lastSentVelocity = Vector3.zero;
		
		// Team modes keep the red and blue halos for RPCSetHaloToTeam and drop the neutral one;
		// all other modes keep only the neutral halo.
		if (GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch)
		{
			Destroy(transform.Find("Body").Find("halo").gameObject);
		}
		else
		{
			Destroy(transform.Find("Body").Find("halo_red").gameObject);
			Destroy(transform.Find("Body").Find("halo_blue").gameObject);
		}
		
		transform.Find("Body").Find("fx_shuriken").gameObject.active = false;
		transform.Find("Body").Find("fx_devil").gameObject.active = false;
		transform.Find("Body").Find("fx_god").gameObject.active = false;
	}

	public virtual void  Start()
	{
		// Parks the ball at (0,10,0) until SetInitiallPosition or the server's reply places it.
		transform.position = new Vector3(0, 10, 0);
		float rate;
		// A period of 0.09 s gives roughly 11 ticks per second; each repeating timer first fires
		// after 1.5 s.
		rate = 0.09f;
		if (networkView.isMine)
		{
			sendCounter = 0;
			
			if (Network.isServer)
			{
				InvokeRepeating("SendPositionsByNetToClients", 1.5f, rate);
			}
			else
			{
				InvokeRepeating("SendPositionsByNetForServer", 1.5f, rate);
			}
			
			// Runs only on the owner, 0.2 s after spawn, well before the first pose send at 1.5 s.
			Invoke("SetInitiallPosition", 0.2f);
		}
		
		// Every instance, owned or remote, drains its remote shot queue on this timer.
		InvokeRepeating("RemoteShots", 1.5f, rate);
	}

	public virtual void  OnNetworkInstantiate( NetworkMessageInfo msg)
	{
		BallHealthSystem ballHealthSystemComponent;
		NetAI botAI;
		
		ballHealthSystemComponent = ((BallHealthSystem)(GetComponent(typeof(BallHealthSystem))));
		botAI = ((NetAI)(GetComponent(typeof(NetAI))));

		// The owner drives its own motion, so NetworkRigidbody is disabled here and enabled on
		// copies owned by other peers; bot AI runs only on the owning peer.
		if (networkView.isMine)
		{
			NR.enabled = false;
			ballHealthSystemComponent.enabled = true;
			if (gameObject.tag == "Player")
			{
				ballHealthSystemComponent.SetNameTo(GUIManagerMainScene.GetPlayerName());
			}
			if (botAI != null)
			{
				botAI.enabled = true;
			}
		}
		else
		{
			NR.enabled = true;
			if (gameObject.tag != "Player")
			{
				ballHealthSystemComponent.enabled = false;
			}
			if (botAI != null)
			{
				botAI.enabled = false;
			}
			else
			{
				// Remote copies without NetAI get this suffix, which marks remote player balls by
				// name.
				name = name + "Remote";
			}
		}
		
		// Each new player ball refreshes the shared war ball list and spawns the connect effect if
		// the scene manager provides one.
		if (gameObject.tag == "Player")
		{
			NetCommonDatas netCommonDatasComponent;
			
			netCommonDatasComponent = ((NetCommonDatas)(FindObjectOfType(typeof(NetCommonDatas))));
			if (netCommonDatasComponent != null)
			{
				netCommonDatasComponent.UpdateWarBalls();
			}
			if (GameSingleton.SM != null && GameSingleton.SM.netPlayerConnect != null)
			{
				Instantiate(GameSingleton.SM.netPlayerConnect, Vector3.zero, Quaternion.identity);
			}
		}
	}

	public virtual void updateWarBalls()
	{
		warBalls = (GameObject[])(new Array((IEnumerable)NM.getTargetsObjectsForTeam(0)).ToBuiltin(typeof(GameObject)));
	}

	public virtual void  SendPositionsByNetToClients()
	{
		SendInformation info;
		
		info = null;
		
		// A move of more than EPS or a turn of more than 3 degrees bumps the counter; a 0.05 move
		// with a 2-degree turn leaves it unchanged.
		if (Vector3.Distance(lastSentPosition, transform.position) > EPS || !(Quaternion.Angle(lastSentRotation, transform.rotation) <= 3))
		{
			sendCounter++;
		}
	
		info = new SendInformation(networkView.viewID.ToString(), transform.position, transform.rotation.eulerAngles, character.velocity, sendCounter);
		
		TCPSendThread.AddSendInformation(info);
		lastSentPosition = transform.position;
		lastSentRotation = transform.rotation;
	
		// Empties the shot queue into the same send batch; high shots also carry their position.
		while (shoots.length > 0)
		{
			ShootInformation shoot;
			
			shoot = ((ShootInformation)(shoots.Shift()));
			
			if (shoot.isHighShoot)
			{
				
				info = new SendInformation(shoot.position, networkView.viewID.ToString(), shoot.targetViewID, shoot.weaponType);
			}
			else
			{
				info = new SendInformation(networkView.viewID.ToString(), shoot.targetViewID, shoot.weaponType);
			}
			
			TCPSendThread.AddSendInformation(info);	
		}
	}

	/// <summary>
	/// Relays a sender's pose to every other war ball, skipping null entries, balls owned here and
	/// the sender's own ball.
	/// </summary>
	public virtual void  SetWBPositionForClients( Vector3 newPosition, Vector3 newRotation, Vector3 newVelocity, NetworkPlayer sender)
	{
		RPCCounterSend += 1;

		
		GameObject go;
		NetworkView nView;
		
		for (int n = 0; n < warBalls.Length; n++)
		{
			go = warBalls[n];
			
			if (go == null)
			{
				Debug.Log("NULL IN SetWBPositionForClients()!!! in " + gameObject.name);
				continue;
			}
			
			nView = go.networkView;
			
			if (nView.isMine || (nView.owner == sender))
			{
				continue;
			}
			
			// Balls within 2.2 times autoAimRadius, measured in 2D, get every update; farther
			// balls get only calls with an even count, so half of them. With a radius of 5, a ball
			// 12 away is updated on every second call.
			if (RPCCounterSend % 2 == 0 || !(BaseAStarAlgorythm.DistanceIn2D(newPosition, go.transform.position) >= (2.2f * GamePlayOptions.autoAimRadius)))
			{
				networkView.RPC("RPCSetWBPosition", nView.owner, newPosition.x, newPosition.y, newPosition.z, newRotation.x, newRotation.y, newRotation.z, newVelocity.x, newVelocity.y, newVelocity.z);
			}
		}
		
		lastSentPosition = transform.position;
		lastSentRotation = transform.rotation;
		lastSentVelocity = character.velocity;
	}
	
	/// <summary>
	/// Forwards a shot only to balls within 2.5 times autoAimRadius in 3D; a failing RPC is logged
	/// and the loop moves on to the next ball.
	/// </summary>
	public virtual void NetShotForClients (Vector3 pos, Vector3 rot, int weapType, NetworkPlayer sender)
	{
		GameObject go;
		NetworkView nView;
		
		for (int n = 0; n < warBalls.Length; n++)
		{
			go = warBalls[n];
			
			if (go == null)
			{
				Debug.Log("NULL IN SetWBPositionForClients()!!! in " + gameObject.name);
				continue;
			}
			
			nView = go.networkView;
			
			if (nView.isMine || (nView.owner == sender))
			{
				continue;
			}
			
			if (!(Vector3.Distance(pos, go.transform.position) >= (GamePlayOptions.autoAimRadius * 2.5f)))
			{
				try {
				networkView.RPC("RPCNetShot", nView.owner, pos.x, pos.y, pos.z, rot.x, rot.y, rot.z, weapType);
				}catch(System.Exception)
				{
					Debug.Log("Catch Exception in NetShotForClients on "+gameObject.name);
				}
			}
		}
	}

	/// <summary>
	/// Client-side counterpart of SendPositionsByNetToClients, guarded so that only the owner
	/// sends.
	/// </summary>
	public virtual void  SendPositionsByNetForServer()
	{
		if (networkView.isMine)
		{
			SendInformation info;
			
			if (Vector3.Distance(lastSentPosition, transform.position) > EPS || !(Quaternion.Angle(lastSentRotation, transform.rotation) <= 3))				
			{
				sendCounter++;
			}
			
			info = new SendInformation(networkView.viewID.ToString(), transform.position, transform.rotation.eulerAngles, character.velocity, sendCounter);
			
			TCPSendThread.AddSendInformation(info);
			lastSentPosition = transform.position;
			lastSentRotation = transform.rotation;
	
			while (shoots.length > 0)
			{
				ShootInformation shoot;
				
				shoot = ((ShootInformation)(shoots.Shift()));
			if (shoot.isHighShoot)
			{
				
				info = new SendInformation(shoot.position, networkView.viewID.ToString(), shoot.targetViewID, shoot.weaponType);
			}
			else
			{
				info = new SendInformation(networkView.viewID.ToString(), shoot.targetViewID, shoot.weaponType);
			}
				
				TCPSendThread.AddSendInformation(info);	
			}
		}
	}
	
	/// <summary>
	/// Sends this ball's pose to the server; it shares RPCCounterSend with SetWBPositionForClients,
	/// so calls to either change the parity the other sees.
	/// </summary>
	public virtual void  SetWBPositionForServer()
	{
		RPCCounterSend += 1;

			Vector3 vec;


			vec = transform.rotation.eulerAngles;
			networkView.RPC("RPCSetWBPositionServer", RPCMode.Server, transform.position.x, transform.position.y, transform.position.z, vec.x, vec.y, vec.z, character.velocity.x, character.velocity.y, character.velocity.z);

		
		lastSentPosition = transform.position;
		lastSentRotation = transform.rotation;
		lastSentVelocity = character.velocity;
	}

	/// <summary>
	/// Passes Network.player so the server relay can skip the shooter's own ball.
	/// </summary>
	public virtual void  NetShotForServer( Vector3 pos, Vector3 rot, int weapType)
	{
		networkView.RPC("RPCNetShotForServer", RPCMode.Server, Network.player, pos.x, pos.y, pos.z, rot.x, rot.y, rot.z, weapType);
	}

	[RPC]
	public virtual void  RPCNetShot( float posX,  float posY,  float posZ,  float rotX,  float rotY,  float rotZ,  int weapType)
	{
		Vector3 pos;
		Vector3 rot;
		
		pos = new Vector3(posX, posY, posZ);
		rot = new Vector3(rotX, rotY, rotZ);
	}

	/// <summary>
	/// On the server, rebuilds the vectors and passes them to NetShotForClients with the original
	/// shooter.
	/// </summary>
	[RPC]
	public virtual void  RPCNetShotForServer( NetworkPlayer sender,  float posX,  float posY,  float posZ,  float rotX,  float rotY,  float rotZ,  int weapType)
	{
		Vector3 pos;
		Vector3 rot;
		
		pos = new Vector3(posX, posY, posZ);
		rot = new Vector3(rotX, rotY, rotZ);
				
		NetShotForClients(pos, rot, weapType, sender);
	}

	/// <summary>
	/// Only queues the shot; RemoteShots spawns it on its next timer tick.
	/// </summary>
	public virtual void  CreateNewRemoteShoot( Vector3 pos,  Vector3 rot,  int weapType)
	{
		ShootInformation shoot;
		
		shoot = new ShootInformation(pos, rot, weapType);
		
		remoteShoots.Add(shoot);
	}

	/// <summary>
	/// Spawns a visual copy of a remote shot; each bullet loses its CleanUp and gets an enabled
	/// NetCleanUp set to the weapon type. weapType indexes both shotsSounds (skipped for 4) and
	/// Bullets, so it must fit both arrays.
	/// </summary>
	public virtual void  RemoteShoot( Vector3 pos,  Vector3 rot,  int weapType)
	{
		Rigidbody clone;
		CleanUp clean;
		NetCleanUp netClean;
		
		clone = null;
		clean = null;
		netClean = null;
		
		if (weapType != 4)
		{
			Instantiate(GameSingleton.SM.shotsSounds[weapType], weaponScript.transform.position, Quaternion.identity);
		}
		
		// Types 5 and 3 spawn an explosion at this ball that moves with the ball's velocity, plus
		// a projectile from 0.5 above, aimed at pos, whose NetCleanUp gets pos as finishPosition.
		if (weapType == 5 || weapType == 3)
		{
			GameObject explosion;
			Vector3 vec;
			GameObject clone2;
			CharacterController glancingObjectRigidbody;
			Vector3 angles;
			
			explosion = null;
			vec = new Vector3();
			
			if (weapType == 5)
			{
				explosion = weaponScript.acidExplosion;
			}
			else
			{
				explosion = weaponScript.grenadeExplosion;
			}
			
			vec = weaponScript.transform.rotation.eulerAngles;
			vec.x = 270;
			
			clone2 = ((GameObject)(Instantiate(explosion, transform.position, Quaternion.Euler(vec))));
			glancingObjectRigidbody = ((CharacterController)(gameObject.GetComponent(typeof(CharacterController))));
			clone2.rigidbody.velocity = glancingObjectRigidbody.velocity;
			
			clone = ((Rigidbody)(Instantiate(weaponScript.Bullets[weapType], transform.position + new Vector3(0, 0.5f, 0), transform.rotation)));
			clone.name = "HighNetShot";
			clone.transform.rotation = Quaternion.LookRotation(pos - transform.position);
			angles = clone.transform.eulerAngles;
			angles.x = 270;
			clone.transform.eulerAngles = angles;
			
			clean  = ((CleanUp)(clone.GetComponent("CleanUp")));
			Destroy(clean);
			netClean = ((NetCleanUp)(clone.GetComponent("NetCleanUp")));
			netClean.enabled = true;
			netClean.weaponType = weapType;
			netClean.finishPosition = pos;
		}
		else if (weapType == 2)
		{
			Quaternion ownerRotation;
			int n;
			float angle;
			Vector3 vec;
			Vector3 angles;
			
			ownerRotation = transform.rotation;
			// Turns the ball toward rot only so the spread can be computed in that frame; the
			// saved rotation is restored after the loop.
			transform.LookAt(transform.position + rot);
			
			for ( n = 0; n < 5; n++)
			{				
				// Five pellets at 105, 97.5, 90, 82.5 and 75 degrees in the local XZ plane; 90
				// gives (0,0,1), straight ahead, so the fan spreads 15 degrees to each side.
				angle = 105.0f - n * 7.5f;				
				vec = transform.TransformDirection(new Vector3(Mathf.Cos(angle * Mathf.PI / 180), 0,
												Mathf.Sin(angle * Mathf.PI / 180)));
				
				clone = ((Rigidbody)(Instantiate(weaponScript.Bullets[weapType], pos, transform.rotation)));
				clone.name = "NetShot";
				clone.transform.rotation = Quaternion.LookRotation(-vec);
				angles = clone.transform.eulerAngles;
				angles.x = 270;
				clone.transform.eulerAngles = angles;
				
				clean  = ((CleanUp)(clone.GetComponent(typeof(CleanUp))));
				Destroy(clean);
				netClean = ((NetCleanUp)(clone.GetComponent("NetCleanUp")));
				netClean.enabled = true;
				netClean.weaponType = weapType;
				netClean.Emmiter = transform;
				
				
				float velocity;
				
				velocity = netClean.bulletVelocity;
				
				clone.velocity = vec * velocity;
			}
			
			transform.rotation = ownerRotation;
		}
		else
		{	
			Vector3 angles;
			
			// A single bullet at pos, facing -rot and moving along rot scaled by bulletVelocity,
			// so the length of rot also scales its speed.
			clone = ((Rigidbody)(Instantiate(weaponScript.Bullets[weapType], pos, transform.rotation)));
			clone.name = "NetShot";
			clone.transform.rotation = Quaternion.LookRotation(-rot);
			angles = clone.transform.eulerAngles;
			angles.x = 270;
			clone.transform.eulerAngles = angles;
		
			
			clean  = ((CleanUp)(clone.GetComponent(typeof(CleanUp))));
			Destroy(clean);
			netClean = ((NetCleanUp)(clone.GetComponent("NetCleanUp")));
			netClean.enabled = true;
			netClean.weaponType = weapType;
			netClean.Emmiter = transform;
			
			float velocity;
			
			velocity = netClean.bulletVelocity;		
			clone.velocity = rot * velocity;
		}
	}

	public virtual void  RemoteShots()
	{
		ShootInformation shoot;
		
		shoot = null;
		
		// Spawns every queued shot in arrival order, emptying the queue each tick.
		while (remoteShoots.length > 0)
		{
			shoot = ((ShootInformation)(remoteShoots.Shift()));
			RemoteShoot(shoot.position, shoot.rotation, shoot.weaponType);
		}
	}

	public virtual void  SetHaloToTeam( int teamNumber)
	{
		// Buffered for all peers, so players who join later also receive the team and halo.
		networkView.RPC("RPCSetHaloToTeam", RPCMode.AllBuffered, teamNumber, NetworkOptions.inWarmUp);
	}

	[RPC]
	public virtual void  RPCSetHaloToTeam( int teamNumber, bool isWarmUp)
	{
		BallHealthSystem ballHealthSystemComponent;

		ballHealthSystemComponent = ((BallHealthSystem)(gameObject.GetComponent(typeof(BallHealthSystem))));
		ballHealthSystemComponent.teamNumber = teamNumber;
		
		// Outside warm-up, and for Enemy-tagged objects during it, the other team's halo is
		// destroyed. For other objects in warm-up both halos are only toggled, so a later team
		// change can still find them. Team 1 is red; any other number is blue.
		if ((isWarmUp && gameObject.tag == "Enemy") || !isWarmUp)
		{
			if (teamNumber == 1)
			{
				Destroy(transform.Find("Body").Find("halo_blue").gameObject);
				transform.Find("Body").Find("halo_red").gameObject.active = true;
			}
			else
			{
				Destroy(transform.Find("Body").Find("halo_red").gameObject);
				transform.Find("Body").Find("halo_blue").gameObject.active = true;
			}
		}
		else
		{
			if (teamNumber == 1)
			{
				transform.Find("Body").Find("halo_blue").gameObject.active = false;
				transform.Find("Body").Find("halo_red").gameObject.active = true;
			}
			else
			{
				transform.Find("Body").Find("halo_red").gameObject.active = false;
				transform.Find("Body").Find("halo_blue").gameObject.active = true;
			}
		}
	}

	/// <summary>
	/// The server places itself directly; a client asks the server, which replies through
	/// RPCGetNextRespawnPointOnServer.
	/// </summary>
	public virtual void  SetInitiallPosition()
	{		
		if (!Network.isServer)
		{
			networkView.RPC("RPCGetNextRespawnPointOnServer", RPCMode.Server);
			return;
		}
		else
		{	
			transform.position = GameSingleton.RS.getNextPositionOnServer();
			initialPositionSet = true;
		}
	}

	[RPC]
	public virtual void  RPCGetNextRespawnPointOnServer( NetworkMessageInfo info)
	{
		Vector3 nextPos;
		
		nextPos = GameSingleton.RS.getNextPositionOnServer();
		// The reply goes only to the peer that asked.
		networkView.RPC("RPCSetInitialPositionOnOwner", info.sender, nextPos.x, nextPos.y, nextPos.z);
	}
	
	[RPC]
	public virtual void  RPCSetInitialPositionOnOwner( float posX,  float posY,  float posZ)
	{
		transform.position = new Vector3(posX, posY, posZ);
		// The flag is set only once the position has actually arrived.
		initialPositionSet = true;
	}	
	
	public virtual void Main (){}
}
