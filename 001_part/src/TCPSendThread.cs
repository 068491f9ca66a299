/*
 * Sends queued SendInformation objects as UDP datagrams from a background thread.
 * AddSendInformation and SendArray append to SendBuffer under its lock. start_send takes the whole
 * buffer when it isn't empty and encodes it as one ASCII datagram through ArrayToByteArray. In
 * client mode it sends that datagram to the server; in server mode it sends it to every endpoint
 * in sendServersEP. An Initialize method must run before anything is queued, since it creates
 * SendBuffer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class TCPSendThread
{
	/// <summary>
	/// Set only in client mode, to 1.
	/// </summary>
	public static int clientsCount;
	static int sleepingInterval;
	
	static UdpClient server;
	static ArrayList sendServersEP; //массива адресов по которым отсылать
	
	static UdpClient client;
	static IPEndPoint endPoint; //EP, которому отправляются сообщения
	
	static ArrayList SendBuffer; //буфер, из которого отправляются сообщения
	
	static Thread sendingThread;
	static bool isServer;
	
	static int broadcastPort;
	
	static void SetSleepingInterval()
	{
		sleepingInterval = 20;
	}
	
	public static void InitializeServer(int _broadcastPort)
	{
		isServer = true;
		SetSleepingInterval();

		Debug.Log("In TCPSendThread.InitializeServer() broadcastPort = " + _broadcastPort);
		server = new UdpClient(_broadcastPort);
		sendServersEP = new ArrayList();
		// Hop limit for outgoing datagrams.
		server.Ttl = 15;
		broadcastPort = _broadcastPort;
		SendBuffer = new ArrayList();
		sendingThread = new Thread(start_send);
		sendingThread.Start();
	}

	public static void InitializeClient(string serversIP, string myIP, int _broadcastPort)
	{
		isServer = false; 
		SetSleepingInterval();
		clientsCount = 1; 

		Debug.Log("In TCPSendThread.InitializeClient() broadcastPort=" + _broadcastPort + " serversIP=" + serversIP);  
		broadcastPort = _broadcastPort;
		endPoint = new IPEndPoint(IPAddress.Parse(serversIP), broadcastPort);
		client = new UdpClient(broadcastPort);
		client.Ttl = 15;
		SendBuffer = new ArrayList();
		sendingThread = new Thread(start_send);
		sendingThread.Start();
	}
	
	public static void AddClientWithIp(string ownerIP)
	{
		Debug.Log("In SEND AddClientWithIp, ownerIP = " + ownerIP);
		// Stopping first keeps start_send from enumerating the list while it changes, which would
		// throw on an ArrayList.
		sendingThread.Abort();
		IPEndPoint newEP = new IPEndPoint(IPAddress.Parse(ownerIP), broadcastPort);
		sendServersEP.Add(newEP);
		sendingThread = new Thread(start_send);
		sendingThread.Start();
	}
	
	public static void RemoveClientWithIp(string ownerIP)
	{
		Debug.Log("In SEND RemoveClientWithIp, ip = " + ownerIP );
		sendingThread.Abort();
		int removeIndex = -1; 
		for (int i = 0; i < sendServersEP.Count; i++)
		{
			IPEndPoint curEP = (IPEndPoint)sendServersEP[i];
			// The last matching entry wins, as in the receive side.
			if (curEP.Address.ToString() == ownerIP)
			{
				removeIndex = i;
			}
		} 
		if (removeIndex != -1)
		{
			sendServersEP.RemoveAt(removeIndex);
		}
		else
		{
			Debug.Log("Don't find client with ip=" + ownerIP + "ERROR!!!");
		}
		sendingThread = new Thread(start_send);
		sendingThread.Start();
	}
	
	/// <summary>
	/// Locks on the same object as SendArray, so items from any thread join the next batch.
	/// </summary>
	public static void AddSendInformation(SendInformation newItem)
	{
		Monitor.Enter(SendBuffer);
		SendBuffer.Add(newItem);
		Monitor.Exit(SendBuffer);
	}
	
	public static void SendArray(ArrayList ar)
	{
		lock (SendBuffer)
		{
			foreach (SendInformation a in ar)
			{
				SendBuffer.Add(a);
			}
		}
	}
	
	public static void Disconnect()
	{
		sendingThread.Abort();
		if (isServer)
		{
			server.Close();
		}
		else
		{
			client.Close();
		}
	}
	
	public static void start_send()
	{
		Debug.Log("in start_send");
		try{
		byte[] buf;
		ArrayList tempSendingBuffer = null;
		while (true) 
		{
			bool wasEmpty = true;
			while (wasEmpty)
			{
				// Cloning and clearing under the lock lets producers keep appending while encoding
				// and sending run outside it.
				lock (SendBuffer)
				{
					if (SendBuffer.Count > 0)
					{
						tempSendingBuffer = (ArrayList)SendBuffer.Clone();
						SendBuffer.Clear();
						wasEmpty = false;
					}
				}
				// если не нашел что отправить - ждем
				if (wasEmpty)
				{
					// An empty buffer is rechecked every 10 ms.
					Thread.Sleep(10);
				}
			}
			
			buf = ArrayToByteArray(tempSendingBuffer);
			
			if (isServer)
			{
				// With no clients registered, the batch is dropped.
				foreach (IPEndPoint curIP in sendServersEP)
				{
					server.Send(buf, buf.Length, curIP);
				}
			}
			else
			{
				client.Send(buf, buf.Length, endPoint);
			}
			tempSendingBuffer.Clear();
			tempSendingBuffer = null;
			
			// Sends happen at most about once per 20 ms, batching whatever queued meanwhile.
			Thread.Sleep(sleepingInterval);
		}
		}
		catch (Exception e)
		{
			Debug.Log("Exception in start_send: "+e.Message);
		}
		Debug.Log("Close start_send Thread");
	}
	
	static byte[] ArrayToByteArray( System.Object obj )
	{
		if (obj == null)
		{
			Debug.Log("NULL IN ArrayToByteArray()");
			return null;
		}
		ArrayList sendArray = (ArrayList)obj;
		string buffer = string.Empty;
		string appenString;
		int i = 0;
		foreach (SendInformation curSendInf in sendArray)
		{
			// Grenade and landmine shots use flag "1" and carry a position; other shots use flag
			// "0" and only ids and weapon.
			if (curSendInf.isBullet)
			{
				if (curSendInf.weapType == (int)AllVariables.WeaponType.GRENADE || 
					curSendInf.weapType == (int)AllVariables.WeaponType.LANDMINE)
				{
					appenString = 	"1"  +
						"&" + "1" +
						"&" + ((curSendInf.targetViewID != "unassigned")?curSendInf.GetIntegerTargetViewID():"ua") +  
						"&" + curSendInf.GetIntegerViewID()  +
						"&" + curSendInf.weapType + 
						"&" + string.Format("{0:0.###}", curSendInf.posX) + 
						"&" + string.Format("{0:0.###}", curSendInf.posY) + 
						"&" + string.Format("{0:0.###}", curSendInf.posZ); 
				}
				else
				{
					appenString = 	"1"  +
						"&" + "0" +
						"&" + ((curSendInf.targetViewID != "unassigned")?curSendInf.GetIntegerTargetViewID():"ua") +
						"&" + curSendInf.GetIntegerViewID() + 
						"&" + curSendInf.weapType;
				}
			}
			//POS ROT
			else
			{
				appenString = 	"0" +
					"&" + string.Format("{0:0.###}", curSendInf.posX) + 
					"&" + string.Format("{0:0.###}", curSendInf.posY) + 
					"&" + string.Format("{0:0.###}", curSendInf.posZ) +
					"&" + string.Format("{0:0.###}", curSendInf.rotX) +
					"&" + string.Format("{0:0.###}", curSendInf.rotY) + 
					"&" + string.Format("{0:0.###}", curSendInf.rotZ) +
					"&" + curSendInf.GetIntegerViewID() +
					"&" + curSendInf.timestamp +
					"&" + string.Format("{0:0.###}", curSendInf.velX) +
					"&" + string.Format("{0:0.###}", curSendInf.velY) +
					"&" + string.Format("{0:0.###}", curSendInf.velZ);
			}
			// i only marks the first line, so no leading '\n' is written.
			if (i == 0)
			{
				buffer = appenString;
				i ++;
			}
			else
			{
				buffer =  buffer + "\n" + appenString;
			}
		}	
		//convert string to array of bytes
		ASCIIEncoding encoding = new ASCIIEncoding();
		return (encoding.GetBytes(buffer));
	}
	
}
