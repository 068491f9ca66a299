/*
 * Caches scene-wide managers in static fields during Awake and builds scoreboard arrays from them.
 * GetPlayers and GetFrags walk the same collections in the same order, so their results are
 * parallel: index k of the names belongs to index k of the frags. In a network game both arrays
 * come from NetCommonDatas.AllBalls. Offline, they come from the AI manager plus the local player.
 * Team totals come from the frag system's left and right values. AIM and FSS are set only in
 * Awake, so the offline and team queries need Awake to have run first.
 */
using System;
using UnityEngine;
[Serializable()]
public class GameSingleton : MonoBehaviour
{
	public static NetworkManager NM;
	public static BaseAIManager AIM;
	public static SoundManager SM;
	public static FragsSystemScript FSS;
	public static NetCommonDatas NCD;
	public static NetPlayerRelativeControl NetPRC;
	public static NetWarBallManager NetWBM;
	public static PlayerRelativeControl PRC;
	public static FadeManager FM;
	public static ServerUDPManager ServerUDPM;
	public static ClientUDPManager ClientUDPM;
	public static RespawnScript RS;

	public GameSingleton ()
	{
	}

	public virtual void  Awake ()
	{
		// Each lookup takes whichever instance of the type the scene returns first. If the scene
		// has none, the field stays null.
		NM = ((NetworkManager)(FindObjectOfType(typeof(NetworkManager))));
		AIM = ((BaseAIManager)(FindObjectOfType(typeof(BaseAIManager))));
		SM = ((SoundManager)(FindObjectOfType(typeof(SoundManager))));
		FSS = ((FragsSystemScript)(FindObjectOfType(typeof(FragsSystemScript))));
		NetPRC = ((NetPlayerRelativeControl)(FindObjectOfType(typeof(NetPlayerRelativeControl))));
		NetWBM = ((NetWarBallManager)(FindObjectOfType(typeof(NetWarBallManager))));
		PRC = ((PlayerRelativeControl)(FindObjectOfType(typeof(PlayerRelativeControl))));
		FM = ((FadeManager)(FindObjectOfType(typeof(FadeManager))));
		RS = ((RespawnScript)(FindObjectOfType(typeof(RespawnScript))));
	}

	public static string[] GetPlayers()
	{
		return GetPlayers(0);
	}

	/// <summary>
	/// team 0 means every player. Any other value selects one team; offline, that value is negated
	/// before it is passed to getTargetsObjectsForTeam.
	/// </summary>
	public static string[] GetPlayers(int team )
	{
		// NetCommonDatas is found lazily on first use, because Awake does not fill it.
		if(NCD == null)
			NCD = (NetCommonDatas)FindObjectOfType(typeof(NetCommonDatas));
		string[] players = null;
		GameObject[] enemies = null;
		var i = 0;
		if (NetworkOptions.isNetworkGame)
		{
			var netPlayers = new UnityScript.Lang.Array();
			foreach (PlayerInformation player_ in NCD.AllBalls)
			{
				// Entries with no health system are skipped, so the result can be shorter than
				// AllBalls.
				if (player_.healthSystem != null)
				if(team==0)
				{
					netPlayers.Add(player_.healthSystem.gameObject.name);
				}
				else if(player_.healthSystem.teamNumber==team)
				{
					netPlayers.Add(player_.healthSystem.gameObject.name);
				}
			}
			players = (string[])netPlayers.ToBuiltin(typeof(string));
		}
		else
		{
			string playerName = null;
			// getting names of player and enemies
			if(team==0)
			{
				playerName = GUIManagerMainScene.GetPlayerName();
				enemies = AIM.getEnemysArray();
				// Slot 0 holds the local player and the enemies follow. With 3 enemies the array
				// has 4 entries: player, enemy0, enemy1, enemy2.
				players = (string[])new UnityScript.Lang.Array(enemies.Length+1).ToBuiltin(typeof(string));
				players[0] = playerName;
				i = 1;
				while(i<enemies.Length+1)
				{
					// getting name of enemy
					players[(i-1)+1] = enemies[(i-1)].name;
					i = (i+1);
				}
			}
			else
			{
				var transforms = AIM.getTargetsObjectsForTeam(0-team);
				if(team==1)
				{
					playerName = GUIManagerMainScene.GetPlayerName();
					players = (string[])new UnityScript.Lang.Array(transforms.Length).ToBuiltin(typeof(string));
					for(i=0;i<transforms.Length;i++)
					{
						// getting name of enemy
						if(transforms[i].gameObject.tag!="Player")
							players[i] = transforms[i].gameObject.name;
						else
							players[i] = playerName;
					}
				}
				else
				{
					playerName = GUIManagerMainScene.GetPlayerName();
					players = (string[])new UnityScript.Lang.Array(transforms.Length).ToBuiltin(typeof(string));
					for(i=0;i<transforms.Length;i++)
					{
						// getting name of enemy
						if(transforms[i].gameObject.tag!="Player")
							players[i] = transforms[i].gameObject.name;
						else
							players[i] = playerName;
					}
				}
			}
		}
		return players;
	}

	public static int[] GetFrags()
	{
		return GetFrags(0);
	}

	public static int[] GetFrags(int team)
	{
			if(NCD == null)
				NCD = (NetCommonDatas)FindObjectOfType(typeof(NetCommonDatas));
			int i;
			int[] frags = null;
			GameObject[] enemies = null;
			if (NetworkOptions.isNetworkGame)
			{
				var netPlayerScores = new UnityScript.Lang.Array();
				foreach (PlayerInformation player_ in NCD.AllBalls)
				{
					if (player_.healthSystem != null)
					if(team==0)
					{
						netPlayerScores.Add(player_.frags);
					}
					else if(player_.healthSystem.teamNumber==team)
					{
						netPlayerScores.Add(player_.frags);
					}
				}
				frags = (int[])netPlayerScores.ToBuiltin(typeof(int));
			}
			else
			{
				BallHealthSystem healthSystem;
				if(team==0)
				{
					enemies = AIM.getEnemysArray();
					frags = (int[])new UnityScript.Lang.Array(enemies.Length+1).ToBuiltin(typeof(int));
					// The local player's frags go in slot 0, matching the name order used in
					// GetPlayers.
					healthSystem = ((BallHealthSystem)(AIManager.playerTransform.gameObject.GetComponent(typeof(BallHealthSystem))));
					frags[0] = healthSystem.fragCount;
					i = 1;
					while(i<enemies.Length+1)
					{
						healthSystem = ((BallHealthSystem)(enemies[(i-1)].GetComponent(typeof(BallHealthSystem))));
						frags[(i-1)+1] = healthSystem.fragCount;
						i = (i+1);
					}
				}
				else
				{
					var transforms = AIM.getTargetsObjectsForTeam(0-team);
					if(team==1)
					{
						frags = (int[])new UnityScript.Lang.Array(transforms.Length).ToBuiltin(typeof(int));
						for(i=0;i<transforms.Length;i++)
						{
							healthSystem = ((BallHealthSystem)(transforms[i].gameObject.GetComponent(typeof(BallHealthSystem))));
							frags[i] = healthSystem.fragCount;
						}
					}
					else
					{
						frags = (int[])new UnityScript.Lang.Array(transforms.Length).ToBuiltin(typeof(int));
						for(i=0;i<transforms.Length;i++)
						{
							healthSystem = ((BallHealthSystem)(transforms[i].gameObject.GetComponent(typeof(BallHealthSystem))));
							frags[i] = healthSystem.fragCount;
						}
					}
				}
			}
		return frags;
	}

	public static int GetTeamFrags(int team )
	{
		// -1 reads rightValue and every other team reads leftValue. Both are rounded up, so 4.2
		// becomes 5.
		if(team==-1)
			return (System.Int32) Mathf.Ceil(FSS.rightValue);
		else
			return (System.Int32) Mathf.Ceil(FSS.leftValue);
	}

	public static int[] GetPoints( int team )
	{
		// Points are the same as frags here.
		return GetFrags( team );
	}

	public static int GetTeamPoints( int team )
	{
		return GetTeamFrags( team );
	}

	public virtual void  Main ()
	{}
}
