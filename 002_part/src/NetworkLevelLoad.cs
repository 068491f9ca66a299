/*
 * Manages one network session across scene loads. When the server starts or a client connects, it
 * reports the player's team to the server's red and blue counts (team modes only) and spawns the
 * matching UDP manager. Start turns message handling back on. StartNetworkGame ends warm-up. A
 * failed connection or a disconnect returns to the main menu and destroys the object.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

[Serializable]
[RequireComponent(typeof(NetworkView))]
public class NetworkLevelLoad : MonoBehaviour
{
	public GameObject ServerUDPM ;
	public GameObject ClientUDPM ;
	
	
	public virtual void OnServerInitialized ()
	{
		if (GamePlayOptions.isDominationGame||GamePlayOptions.isTeamDeathmatch)
			networkView.RPC("SetPlayersTeamsForServer",RPCMode.All,0,GamePlayOptions.playerTeamNumber);
		GameObject servUDPM  = (GameObject)(Instantiate(ServerUDPM,Vector3.zero,Quaternion.identity));
		GameSingleton.ServerUDPM = (ServerUDPManager)servUDPM.GetComponent(typeof(ServerUDPManager));
		UDPConnectionGUI myUDPGUI = (UDPConnectionGUI)gameObject.GetComponent(typeof(UDPConnectionGUI));
		myUDPGUI.playerName = GUIManagerMainScene.GetPlayerName();
	}
	
	public virtual void OnConnectedToServer ()
	{
		if (GamePlayOptions.isDominationGame||GamePlayOptions.isTeamDeathmatch)
			networkView.RPC("SetPlayersTeamsForServer",RPCMode.Server,0,GamePlayOptions.playerTeamNumber);
		GameObject clientUDPM = (GameObject)(Instantiate(ClientUDPM,Vector3.zero,Quaternion.identity));
		GameSingleton.ClientUDPM = (ClientUDPManager)clientUDPM.GetComponent(typeof(ClientUDPManager));
	}

	public virtual void Awake ()
	{
		// The component persists across level loads, so the failure handlers destroy its object
		// explicitly.
		DontDestroyOnLoad(this);
		networkView.group = 1;
	}

	public virtual void Start ()
	{
		// Resumes incoming message processing and enables sending for group 0.
		Network.isMessageQueueRunning = true;
		Network.SetSendingEnabled(0,true);
		Debug.Log ("End LoadLevel!!!!!");
	}
	
	[RPC]
	public virtual void StartNetworkGame ()
	{
		NetworkOptions.inWarmUp = false;
		NetWarBallManager warManager = (NetWarBallManager)UnityEngine.Object.FindObjectOfType(typeof(NetWarBallManager));
		warManager.SendMessage("AfterWarmUp",SendMessageOptions.DontRequireReceiver);
		Debug.Log("Start of Network Game");
	}
	
	
	[RPC]
	public virtual void SetPlayersTeamsForServer (int oldTeam,int newTeam)
	{
		// Only the server keeps the counts. Team 1 is red, -1 is blue, and other values change
		// nothing. For example, old 1 and new -1 gives red minus one and blue plus one.
		if(!Network.isServer) return;
		if (oldTeam == 1)
		{
			NetworkOptions.redPlayers--;
		}
		else if (oldTeam == -1)
		{
			NetworkOptions.bluePlayers--;
		}
		if (newTeam == 1)
		{
			NetworkOptions.redPlayers++;
		}
		else if (newTeam == -1)
		{
			NetworkOptions.bluePlayers++;
		}
		Debug.Log("NetworkOptions.redPlayers = " + NetworkOptions.redPlayers + "; NetworkOptions.bluePlayers = " + NetworkOptions.bluePlayers);
	}

	public virtual void OnFailedToConnect (NetworkConnectionError error)
	{
		Debug.Log("Could not connect to server: " + error);
		Application.LoadLevel ("MainMenu");
		Destroy(this.gameObject);
	}

	public virtual void OnDisconnectedFromServer ()
	{
		Debug.Log("In OnDisconnectedFromServer of NetworkLevelLoad");
		// Clears the network flag before the menu loads.
		NetworkOptions.isNetworkGame = false;
		Application.LoadLevel ("MainMenu");
		Destroy(this.gameObject);
	}
}
