/*
 * Receives UDP datagrams on a background thread, parses each one into SendInformation objects and
 * appends them under lock to LastReceived. In server mode, each parsed batch is also passed to
 * TCPSendThread.SendArray, which relays it to every client. serversEP is edited by AddClientWithIp
 * and RemoveClientWithIp, which stop the thread, change the list, reset LastReceived and restart
 * the thread. One message is one line, with fields separated by '&'.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;

public class TCPReceiveThread
{
	/// <summary>
	/// Milliseconds paused after each datagram.
	/// </summary>
	static int sleepingInterval;
	static bool isServer;
	
	static UdpClient clientsUDP;
	static IPEndPoint clientsEndPoint;
	
	static byte[] serverBuffer; 
	static UdpClient serversUDP;
	static ArrayList serversEP;	//маслива адресов по которым отсылать
	
	static int broadcastPort;
	/// <summary>
	/// The receive threads append under lock(LastReceived); each initialize, add or remove replaces
	/// it with a new empty list, discarding unread items.
	/// </summary>
	public static ArrayList LastReceived;
	static Thread receiverThread;
	
	static void SetSleepingInterval()
	{
		sleepingInterval = 20;
	}
	
	public static void InitializeClient(string serverIP, int _broadcastPort)
	{
		isServer = false;
		SetSleepingInterval();

		broadcastPort = _broadcastPort;
		Debug.Log(" In TCPReceiveThread.InitializeClient() broadcastPort=" + broadcastPort + " serverIP = " + serverIP);

		clientsUDP = new UdpClient(broadcastPort);
		// Receive rewrites this endpoint with each datagram's sender.
		clientsEndPoint = new IPEndPoint(IPAddress.Parse(serverIP), broadcastPort);
		LastReceived = new ArrayList();
		//start our receiver thread
		receiverThread = new Thread(start_receive_client);
		receiverThread.Start();
	}
	
	public static void InitializeServer(int _BaseBroadcastPort)
	{
		isServer = true;
		SetSleepingInterval();

		Debug.Log(" In TCPReceiveThread.InitializeServer() _BaseBroadcastPort="+ _BaseBroadcastPort);

		broadcastPort = _BaseBroadcastPort;
		serversUDP = new UdpClient(broadcastPort);
		
		serversEP = new ArrayList();
		LastReceived = new ArrayList();
		//start our receiver thread
		receiverThread = new Thread(start_receive_server);
		receiverThread.Start();
	}
	
	public static void Disconnect()
	{
		// Abort raises an exception in the receive thread, which its catch logs before it exits.
		receiverThread.Abort();
		if (isServer)
		{
			serversEP.Clear();
			serversUDP.Close();
		}
		else
		{
			clientsUDP.Close();
		}
	}
	
	public static void AddClientWithIp(string ownerIP)
	{
		Debug.Log("In AddClientWithIp, ownerIP = " + ownerIP);
		receiverThread.Abort();
		// Clients are addressed on the same port number the server listens on.
		IPEndPoint newEP = new IPEndPoint(IPAddress.Parse(ownerIP), broadcastPort);
		serversEP.Add(newEP);
		LastReceived = new ArrayList();
		receiverThread = new Thread(start_receive_server);
		receiverThread.Start();
	}
	
	public static void RemoveClientWithIp(string ownerIP)
	{
		Debug.Log("In RemoveClientWithIp, ip = " + ownerIP);
		receiverThread.Abort();
		int removeIndex = -1;
		// The last matching entry wins, so with duplicate IPs only the last one is removed.
		for (int i = 0; i < serversEP.Count; i++)
		{
			IPEndPoint curEP = (IPEndPoint)serversEP[i];
			Debug.Log("curEP.Address.ToString() = " + curEP.Address.ToString());
			if (curEP.Address.ToString() == ownerIP)
			{
				removeIndex = i;
			}
		}
		if (removeIndex != -1)
		{
			serversEP.RemoveAt(removeIndex);
		}
		else
		{
			Debug.Log("Don't find client with ip=" + ownerIP + "ERROR!!!" );
		}
		LastReceived = new ArrayList();
		receiverThread = new Thread(start_receive_server);
		receiverThread.Start();
	}


	public static void start_receive_server()
	{
		Debug.Log("in start_receive_server");
		try
		{
			// IPAddress.Any accepts datagrams from every client; Receive overwrites it with the
			// sender.
			IPEndPoint broadcastEP = new IPEndPoint(IPAddress.Any, broadcastPort);
			ArrayList serverBufferArray = new ArrayList();
			while (true)
			{
				serverBufferArray.Clear();
				serverBuffer = serversUDP.Receive ( ref broadcastEP);
				serverBufferArray = ByteArrayToArray(serverBuffer);
				// Forwarding happens before the local copy is stored, so clients get the batch as
				// soon as it is parsed.
				TCPSendThread.SendArray(serverBufferArray);
				lock (LastReceived)
				{
					foreach (SendInformation curSendInf in serverBufferArray)
					{
						LastReceived.Add(curSendInf);
					}
				}
				Thread.Sleep(sleepingInterval);
			}
		}
		catch (Exception e)
		{
			Debug.Log("Exception in start_receive_server: "+e.Message);
		}
		Debug.Log("Close start_receive_server Thread");
	}
	
	public static void start_receive_client()
	{
		Debug.Log("in start_receive_client");
		try
		{
			while (true) 
			{
				serverBuffer = clientsUDP.Receive( ref clientsEndPoint);
				ArrayList serverBufferArray = ByteArrayToArray(serverBuffer);
				lock (LastReceived)
				{
					foreach (SendInformation curSendInf in serverBufferArray)
					{
						LastReceived.Add(curSendInf);
					}
				}
				Thread.Sleep(sleepingInterval);
			}
		}
		catch (Exception e)
		{
			Debug.Log("Exception in start_receive_client: "+e.Message);
		}
		Debug.Log("Close start_receive_client Thread");
	}
		
	/// <summary>
	/// Parses '\n'-separated lines. A shot line is "1&amp;flag&amp;target&amp;shooter&amp;weapon"
	/// with x, y, z added when flag isn't "0". Any other first field means a movement line of
	/// twelve fields: position, rotation, id, timestamp, velocity. Short lines and numbers that
	/// fail to parse are skipped. Example: "1&amp;0&amp;ua&amp;7&amp;2" gives shooter "AllocatedID:
	/// 7", target "unassigned", weapon 2. An empty line falls into the movement branch and is
	/// dropped by its length check.
	/// </summary>
	static ArrayList ByteArrayToArray( byte[] arrBytes )
	{
		ArrayList resultArray = new ArrayList();
		//	convert it to a string
		ASCIIEncoding encoding = new ASCIIEncoding();
		string s = encoding.GetString(arrBytes); 
		SendInformation tempSendInf;
		string[] separatedInf = s.Split(new char[] {'\n'});
		
		foreach (string curInf in separatedInf)
		{
			string[] splitedInf = curInf.Split(new char[] {'&'});
			try
			{
				//BULLET
				if (splitedInf[0] == "1")
				{
					if (splitedInf.Length < 5)
					{
						continue;
					}
					//NO POWERSHOT
					if (splitedInf[1] == "0")
					{
						tempSendInf = new SendInformation(SendInformation.GetViewIDFrom(splitedInf[3]), 
							 splitedInf[2] == "ua"?"unassigned":SendInformation.GetViewIDFrom(splitedInf[2]),
							Convert.ToInt32(splitedInf[4])); 
					}
					else
					{
						if (splitedInf.Length < 8)
						{
							continue;
						}
						tempSendInf = new SendInformation(new Vector3((float)Convert.ToDouble(splitedInf[5]), (float)Convert.ToDouble(splitedInf[6]), 
						(float)Convert.ToDouble(splitedInf[7])), SendInformation.GetViewIDFrom(splitedInf[3]), 
							splitedInf[2] == "ua"?"unassigned":SendInformation.GetViewIDFrom(splitedInf[2]), 
	                        Convert.ToInt32(splitedInf[4])); 
					}
				}
				//POS ROT VEL
				else
				{	
					if (splitedInf.Length < 12)
					{
						continue;
					}
					tempSendInf = new SendInformation(
						SendInformation.GetViewIDFrom(splitedInf[7]), 
						new Vector3((float)Convert.ToDouble(splitedInf[1]), (float)Convert.ToDouble(splitedInf[2]), 
								(float)Convert.ToDouble(splitedInf[3])),
						new Vector3((float)Convert.ToDouble(splitedInf[4]), (float)Convert.ToDouble(splitedInf[5]), 
								(float)Convert.ToDouble(splitedInf[6])),
						new Vector3((float)Convert.ToDouble(splitedInf[9]), (float)Convert.ToDouble(splitedInf[10]), 
								(float)Convert.ToDouble(splitedInf[11])),
						Convert.ToInt64(splitedInf[8])); 
				}
			}
			catch (System.FormatException)
			{
				continue;
			}
			catch (System.OverflowException)
			{
				continue;
			}
			resultArray.Add(tempSendInf);
		}	
		return resultArray;
	}	
}
