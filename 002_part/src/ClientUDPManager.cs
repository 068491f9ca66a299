/*
 * Applies object updates that TCPReceiveThread collects to the local scene. Start opens the send
 * and receive channels to the first connected peer's address, using port offsets from
 * NetworkOptions.emptyPortNumber, and OnDisconnectedFromServer closes both. RecollectAllObjects
 * builds AllObjects, which maps network view ID strings to GameObjects; a message can only be
 * matched to an object after this table is filled. Each frame, Update drains the shared
 * LastReceived queue under its lock and passes each message to ProcessMessage. ProcessMessage
 * either spawns a remote shot or gives a new state to the object's NetworkRigidbody, and it skips
 * objects this client owns.
 */
using System;
using System.Collections;
using System.Threading;

using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ClientUDPManager : MonoBehaviour {
	
	/// <summary>
	/// Keyed by the networkView.viewID string. Awake leaves it empty, and RecollectAllObjects
	/// replaces it as a whole.
	/// </summary>
	public Hashtable AllObjects;
	
	public String ServersIp;
	
	public virtual void Awake() {
		AllObjects = new Hashtable();
	}
	
	public virtual void Start(){
		// Network.connections[0] is used as the server, so Start expects a connection to exist
		// already.
		ServersIp = Network.connections[0].ipAddress;
		// Sending uses the base port plus 10 and receiving uses the base plus 5; with a base of
		// 25000 these are 25010 and 25005.
		TCPSendThread.InitializeClient(ServersIp, Network.player.ipAddress, NetworkOptions.emptyPortNumber+10);
		
		TCPReceiveThread.InitializeClient(ServersIp, NetworkOptions.emptyPortNumber+5);
	}
	
	public virtual void OnDisconnectedFromServer(NetworkDisconnection info){
		Debug.Log("OnDisconnectedFromServer() in ClientUDPManager");
		TCPSendThread.Disconnect();
		TCPReceiveThread.Disconnect();
	}
	
	public virtual void RecollectAllObjects(GameObject[] ballsObjects){
		
		// A new table drops objects that are no longer passed in. When two objects share an ID,
		// the first one stays in the table and the later one is only logged.
		AllObjects = new Hashtable();
		string curNVID = null;
		for (int i = 0; i < ballsObjects.Length; ++i)
		{
			curNVID = ballsObjects[i].networkView.viewID.ToString();
			Debug.Log("currentNVID = "+curNVID);
			if(AllObjects.ContainsKey(curNVID))
				Debug.Log("ERROR!!! Find two objects with same NetworkViewID, names: "+((GameObject)AllObjects[curNVID]).name+" and "+ballsObjects[i].name);
			else
				AllObjects.Add(curNVID, ballsObjects[i]);
		}
		Debug.Log("In RecollectAllConnections of ClientUDPManager AllObjects.length="+AllObjects.Count);
	}
	
	public virtual void Update () {
		ProcessReceivedMessages();
	}
	
	//This function process messages in queue "LastReceived"
	//It uses UnityEngine to set objects on scene according to datas in messages
	//messages is SendInformation class
	public virtual void ProcessReceivedMessages()
	{
			ArrayList messages = null;
			SendInformation message;
			// The queue is locked only while it is copied and cleared, and the messages are
			// applied after the lock is released, so the receive thread waits only for the copy.
			System.Threading.Monitor.Enter(TCPReceiveThread.LastReceived);
		    if(TCPReceiveThread.LastReceived.Count > 0)
        	{
	            messages = (ArrayList)TCPReceiveThread.LastReceived.Clone();
	            TCPReceiveThread.LastReceived.Clear();
	        }
        	System.Threading.Monitor.Exit(TCPReceiveThread.LastReceived);
			if(messages != null)
			{
				foreach(object currentMessage in messages)
				{
					message = (SendInformation)currentMessage;
					ProcessMessage(message);
				}
			}
	}
	
	//This function takes a message and processes it
	public virtual void ProcessMessage(SendInformation message)
	{
		GameObject currentGO = null;
		NetworkRigidbody rigb;
		RigidAssign rasign;
		string curNVID = null;
		Vector3 currentPos;
		currentPos = Vector3.zero;
		Vector3 currentRot;
		currentRot = Vector3.zero;
		Vector3 currentVel;
		currentVel = Vector3.zero;
		long currentTimeStamp;
		currentTimeStamp = 0;
		curNVID = message.GetViewID();
		if(message.isBullet)
		{
			if(AllObjects.ContainsKey(curNVID))
			{
				currentGO = (GameObject)AllObjects[curNVID];
					
				// Objects this client owns are not updated from the network.
				if(currentGO.networkView.isMine)
							return;	
				string targetNVID = message.targetViewID;
				// With a target, the shot direction is the unit vector from the shooter toward the
				// position that GameSingleton.NM returns; for example, a shooter at (0,0,0) and a
				// target at (3,0,4) give (0.6,0,0.8). Without a target, the shooter's forward
				// direction is used.
				if(targetNVID != "unassigned") 
				{
					Vector3 targetP = GameSingleton.NM.getPositionByNetworkViewIDString(targetNVID);
					currentRot = targetP - currentGO.transform.position;
					currentRot.Normalize();
					
				}
				else
				{
					currentRot = currentGO.transform.TransformDirection(Vector3.forward);
				}
				// Weapon types 5 and 3 start at the position sent in the message; other types
				// start one unit ahead of the shooter along currentRot.
				currentPos = (message.weapType==5 || message.weapType==3) ? message.GetPos() : currentGO.transform.position + currentRot;
				
				rasign = (RigidAssign)currentGO.GetComponent(typeof(RigidAssign));
				rasign.CreateNewRemoteShoot(currentPos, currentRot, message.weapType);
			}
			else
				Debug.Log("DON'T FIND curNVID="+curNVID+" IN AllObjects");
				
			
		}
		else
		{
			currentPos = message.GetPos();
			currentRot = message.GetRot();
			currentVel = message.GetVel();
			currentTimeStamp = message.timestamp;
			if(AllObjects.ContainsKey(curNVID))
			{
				currentGO = (GameObject)AllObjects[curNVID];
				if(currentGO.networkView.isMine)
					return;	
				rigb = (NetworkRigidbody)currentGO.GetComponent(typeof(NetworkRigidbody));
				// The Euler angles from the message become a Quaternion, and the message timestamp
				// is passed on with the state.
				rigb.SaveNewState(currentPos, Quaternion.Euler(currentRot), currentVel, currentTimeStamp);
			}
			else
				Debug.Log("DON'T FIND curNVID="+curNVID+" IN AllObjects, count="+AllObjects.Count);
		}
	}
}
