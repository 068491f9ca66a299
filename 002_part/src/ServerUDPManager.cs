/*
 * Relays ball states and shots sent by clients on the server. Start opens the send side on the
 * empty port number plus 5 and the receive side on that number plus 10. OnPlayerConnected and
 * OnPlayerDisconnected add and remove each client's IP on both sides. The receive thread fills a
 * shared list, which Update drains every frame. Each message is routed by view ID to its ball
 * through the AllObjects table that RecollectAllObjects builds from the ball list.
 */
using System;
using System.Collections;
using System.Threading;
using UnityEngine;

//Класс-менеджер для высылки сообщений от сервера к клиентам.
//По команде start стартует свои потоки для отсылки и приема сообщений
[Serializable]
public class ServerUDPManager : MonoBehaviour
{
    /// <summary>
    /// Keyed by network view ID string. It is empty until RecollectAllObjects runs, so messages
    /// that arrive earlier are only logged.
    /// </summary>
    public Hashtable AllObjects;

    private Hashtable InformationToSend; // Collection for sending information

    public ServerUDPManager() {}

    public virtual void Start()
    {
        AllObjects = new Hashtable();
        int sendPort = NetworkOptions.emptyPortNumber + 5;

        TCPSendThread.InitializeServer(sendPort);

        int receivePort = NetworkOptions.emptyPortNumber + 10;

        TCPReceiveThread.InitializeServer(receivePort);
    }

    public virtual void OnDisconnectedFromServer()
    {
        Debug.Log("OnDisconnectedFromServer() in ServerUDPManager");
        TCPSendThread.Disconnect();
        TCPReceiveThread.Disconnect();
    }

    public virtual void RecollectAllObjects(GameObject[] ballsObjects)
    {
        AllObjects = new Hashtable();
        string curIndex = null;
        foreach (GameObject go in ballsObjects)
        {
            curIndex = go.networkView.viewID.ToString();
            // A duplicate view ID is logged, and the first object under it is kept.
            if (AllObjects.ContainsKey(curIndex))
                Debug.Log("ERROR!!! Find two objects with same NetworkViewID, names: " + ((GameObject)AllObjects[curIndex]).name + " and " + go.name);
            else
                AllObjects.Add(curIndex, go);
        }

        // The send side is given the count of all tracked balls, bots included.
        TCPSendThread.clientsCount = AllObjects.Count;

        Debug.Log("In RecollectAllConnections of ClientUDPManager AllObjects.length=" + AllObjects.Count);
    }

    public virtual void Update()
    {
        ProcessReceivedMessages();
    }

    // Take all recived objects and add there to processing queue
    public virtual void ProcessReceivedMessages()
    {
        ArrayList toProcess = null;
        // The receive thread shares this list, so it is copied and cleared under its lock. The
        // copy is processed after the lock is released, which keeps the receive thread waiting
        // only briefly.
        Monitor.Enter(TCPReceiveThread.LastReceived);
        if (TCPReceiveThread.LastReceived.Count > 0)
        {
            toProcess = TCPReceiveThread.LastReceived.Clone() as ArrayList;
            TCPReceiveThread.LastReceived.Clear();
        }
        Monitor.Exit(TCPReceiveThread.LastReceived);

        if (toProcess != null)
            foreach (SendInformation recivedMessage in toProcess) ProcessMessage(recivedMessage);
    }

    // Work with arrived message
    public virtual void ProcessMessage(SendInformation message)
    {
        GameObject go = null;
        NetworkRigidbody nr = null;
        RigidAssign rigidA = null;
        string curIndex = null;
        Vector3 pos;
        Vector3 rot;
        Vector3 vel;
        long timestamp;

        curIndex = message.GetViewID();

        // Bullet messages spawn a remote shot; all other messages carry a position, rotation and
        // velocity.
        if (message.isBullet)
        {
            if (AllObjects.ContainsKey(curIndex))
            {
                go = AllObjects[curIndex] as GameObject;

                if (go.networkView.isMine)
                {
                    return; // Do not transmit bullets to autor of them
                }

                Vector3 startPosition = Vector3.zero;
                Vector3 _target = Vector3.zero;
                Vector3 tPos = Vector3.zero;

                // With a target, the shot aims from the shooter toward that ball's current
                // position; otherwise it goes along the shooter's forward. Either way the
                // direction has unit length.
                if (message.targetViewID != "unassigned")
                {
                    tPos = GameSingleton.NM.getPositionByNetworkViewIDString(message.targetViewID);

                    _target = tPos - go.transform.position;
                    _target.Normalize();
                }
                else
                    _target = go.transform.TransformDirection(Vector3.forward);

                // Weapon types 5 and 3 start at the position in the message. Others start one unit
                // ahead of the shooter: a shooter at (0,0,0) aiming along +z fires from (0,0,1).
                if (message.weapType == 5 || message.weapType == 3)
                {
                    startPosition = message.GetPos();
                }
                else
                {
                    startPosition = go.transform.position + _target;
                }

                rigidA = go.GetComponent(typeof(RigidAssign)) as RigidAssign;
                rigidA.CreateNewRemoteShoot(startPosition, _target, message.weapType);
            }
            else
                Debug.Log("DON'T FIND curNVID=" + curIndex + " IN AllObjects");
        }
        else
        {
            pos = message.GetPos();
            rot = message.GetRot();
            vel = message.GetVel();
            timestamp = message.timestamp;

            if (AllObjects.ContainsKey(curIndex))
            {
                go = AllObjects[curIndex] as GameObject;

                // States for balls this peer owns are dropped, so remote data never overwrites the
                // locally owned ball.
                if (go.networkView.isMine)
                {
                    return;
                }

                nr = go.GetComponent(typeof(NetworkRigidbody)) as NetworkRigidbody;
                // The rotation arrives as Euler angles and is converted here; the timestamp is
                // passed on with the state.
                nr.SaveNewState(pos, Quaternion.Euler(rot), vel, timestamp);
            }
            else
                Debug.Log("DON'T FIND curNVID=" + curIndex + " IN AllObjects");
        }
    }

    // Notification message!
    public virtual void OnPlayerConnected(NetworkPlayer player)
    {
        print("In OnPlayerConnected player.ipAddress=" + player.ipAddress);
        // Both sides track clients by IP, so each connecting player is registered with each.
        TCPReceiveThread.AddClientWithIp(player.ipAddress);
        TCPSendThread.AddClientWithIp(player.ipAddress);
    }

    public virtual void OnPlayerDisconnected(NetworkPlayer player)
    {
        Debug.Log("In OnPlayerDisconnected player.ip=" + player.ipAddress);
        TCPReceiveThread.RemoveClientWithIp(player.ipAddress);
        TCPSendThread.RemoveClientWithIp(player.ipAddress);
    }
}
