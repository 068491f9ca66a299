/*
 * Listens on three consecutive UDP ports, the base port plus 0, 1 and 2, each on its own
 * background thread, and keeps the latest ASCII text from each port as a server announcement. Each
 * receive thread writes its own slot in serverMessages and resets that slot's timer. Update runs
 * on the main thread and advances the timers. It adds a connect button under JoinTransform when a
 * slot first gets a message, and removes it once 1.5 seconds pass with no new message. After each
 * add or remove, it points NetworkOptions.emptyPortNumber at a port whose slot is empty. Start
 * must run before Update, because LoadClients creates the lists that Update indexes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;

public class LookForServer : MonoBehaviour
{
	
	/// <summary>
	/// One socket per slot; index i is bound to local port 57550 + i.
	/// </summary>
	private ArrayList udpClients;
	
	/// <summary>
	/// Button object per slot, or null while no button is shown for it.
	/// </summary>
	public ArrayList currentConnections;
		
	/// <summary>
	/// Latest announcement per slot; an empty string means nothing has been heard on that port.
	/// </summary>
	private ArrayList serverMessages;
	
	/// <summary>
	/// Seconds since the slot's last message, zeroed by the receive threads and grown in Update.
	/// </summary>
	private float[] serversTimers;
	
	public GameObject connectButtonPrefab;
	
	public Transform JoinTransform;
	
 	private string port = "57550"; 
	
	/// <summary>
	/// Any-address endpoint; Receive overwrites it with the actual sender.
	/// </summary>
	private string ip = "0.0.0.0";
	
	/// <summary>
	/// Static and checked by all three receive loops before each Receive, so setting it stops every
	/// loop after its current wait.
	/// </summary>
	private static bool connected;
	
	/// <summary>
	/// Sets connected before closing, so the loops exit; closing a socket also makes a blocked
	/// Receive throw, which the thread's catch logs.
	/// </summary>
	public void closeClient()
	{
		Debug.Log("Close client");
		connected = true;
		for (int i = 0; i < 3; i++)
		{
			UdpClient clientUdp = (UdpClient)udpClients[i];
			clientUdp.Close();
			serverMessages[i] = "";
			currentConnections[i] = null;
		}
	}
	
	public void Start()
	{
		Debug.Log("Start In lookForServer");
		Network.sendRate = 15.0f;
		connected = false;
		JoinTransform = GameObject.Find("JoinTransform").transform;
		// Default free port until an announcement is heard.
		NetworkOptions.emptyPortNumber = Convert.ToInt32(port);
		LoadClients();
	}
	
	public void LoadClients()
	{
		int numberPort = Convert.ToInt32(port);
		udpClients = new ArrayList(3);
		serverMessages = new ArrayList(3);
		currentConnections = new ArrayList(3);
		serversTimers = new float[3];
		int i = 0;
		for (i = 0; i < 3; i++)
		{
			// numberPort increases per pass, giving local ports 57550, 57551 and 57552.
			udpClients.Add(new UdpClient(numberPort ));
			serverMessages.Add("");
			currentConnections.Add(null);
			serversTimers[i] = 0.0f;
			numberPort ++;
		}
		// Each thread method hardcodes its slot index and socket.
		Thread receiveServerRequestThread1 = new Thread(start_client_57550);
		Thread receiveServerRequestThread2 = new Thread(start_client_57551);
		Thread receiveServerRequestThread3 = new Thread(start_client_57552);
		receiveServerRequestThread1.Start();
		receiveServerRequestThread2.Start();
		receiveServerRequestThread3.Start();
	}
	
	/// <summary>
	/// Called from the receive threads, so a slot counts as fresh right after a datagram arrives.
	/// </summary>
	private void updateServerTimerWithNumber(int i)
	{
		serversTimers[i] = 0.0f;
	}
	
	public void updateJoinTransform()
	{
		// Runs with a 0.5 second delay after the button list changes.
		JoinTransform.gameObject.SendMessage("LocalDo");
	}
	
	public void Update()
	{
		
		for (int i = 0; i < 3; i++)
		{
			// Empty slots are skipped, so their timers stay where they were last set.
			if ((String)serverMessages[i] != "")
			{
				//Set server timer 
				serversTimers[i] = serversTimers[i] + Time.deltaTime;
				// Announcements every 0.5 s keep the timer below 1.5; once they stop, frames push
				// it past 1.5 and the else branch removes the button.
				if (serversTimers[i] < 1.5f)
				{
					// The button is made once per slot; later messages only reset the timer and
					// don't resend the text.
					if (currentConnections[i] == null)
					{
						if (connectButtonPrefab)
						{
							//Add to scrollable container
							GameObject curB = (GameObject)Instantiate (connectButtonPrefab, connectButtonPrefab.transform.position, connectButtonPrefab.transform.rotation);
							currentConnections[i] = curB;
							curB.transform.parent = JoinTransform;
							curB.SendMessage("setServerNameAndLevel", serverMessages[i]);
							Invoke("updateJoinTransform", 0.5f);
						}
						// Example: slot 0 just got a button, slot 1 has a message and slot 2 is
						// empty, so emptyPortNumber becomes 57552; if every other slot is full,
						// the old value stays.
						for (int j = 0; j < 3; j++)
						{
							if ((String)serverMessages[j] == "" && j != i)
							{
								NetworkOptions.emptyPortNumber = Convert.ToInt32(port) + j;
								Debug.Log("NetworkOptions.emptyPortNumber = " + NetworkOptions.emptyPortNumber + " j=" + j);
								break;
							}
						}
					}
				}
				else
				{
					// With no button for the slot, nothing is cleared here and the timer keeps
					// rising until a new message resets it.
					if (currentConnections[i] != null)
					{
						GameObject curDestroy =(GameObject) currentConnections[i];
						Destroy(curDestroy);
						currentConnections[i] = null;
						// Clearing the message first lets the search below pick this slot's own
						// port.
						serverMessages[i] = "";
						Invoke("updateJoinTransform", 0.5f);
						for (int j = 0; j < 3; j++)
						{
							if ((String)serverMessages[j] == "")
							{
								NetworkOptions.emptyPortNumber = Convert.ToInt32(port) + j;
								Debug.Log("NetworkOptions.emptyPortNumber = " + NetworkOptions.emptyPortNumber + " j=" + j);
								break;
							}
						}
					}
				}
			}
		}	
	}
	
	/// <summary>
	/// Blocks on slot 0's socket and replaces serverMessages[0] with each datagram decoded as
	/// ASCII. Any exception, including the one raised when closeClient closes the socket, ends the
	/// thread.
	/// </summary>
	public void start_client_57550()
	{
		Debug.Log("in start_client_57550()");
		UdpClient clientUdp = (UdpClient)udpClients[0];
		IPEndPoint serverEP = new IPEndPoint(IPAddress.Parse(ip), Convert.ToInt32("57550"));
		try
		{
			while (!connected)  
			{
				byte[] serverBuffer = clientUdp.Receive(ref serverEP);
				ASCIIEncoding encoding = new ASCIIEncoding();
				serverMessages[0] = encoding.GetString(serverBuffer); 
				updateServerTimerWithNumber(0);
			}
		}
		catch (Exception e)
		{
			Debug.Log("Exception in start_client_57550: " + e.Message);
		}
		Debug.Log("Close start_client_57550 Thread");
	}
	
	/// <summary>
	/// Same loop as start_client_57550, for slot 1.
	/// </summary>
	public void start_client_57551()
	{
		Debug.Log("in start_client_57551()");
		UdpClient clientUdp = (UdpClient)udpClients[1];
		IPEndPoint serverEP = new IPEndPoint(IPAddress.Parse(ip), Convert.ToInt32("57551"));
		try
		{
			while (!connected)  
			{
				byte[] serverBuffer = clientUdp.Receive(ref serverEP);
				ASCIIEncoding encoding = new ASCIIEncoding();
				serverMessages[1] = encoding.GetString(serverBuffer); 
				updateServerTimerWithNumber(1);
			}
		}
		catch (Exception e)
		{
			Debug.Log("Exception in start_client_57551: " + e.Message);
		}
		Debug.Log("Close start_client_57551 Thread");
	}
	
	/// <summary>
	/// Same loop as start_client_57550, for slot 2.
	/// </summary>
	public void start_client_57552()
	{
		Debug.Log("in start_client_57552()");
		UdpClient clientUdp = (UdpClient)udpClients[2];
		IPEndPoint serverEP = new IPEndPoint(IPAddress.Parse(ip), Convert.ToInt32("57552"));
		try
		{
			while (!connected)  
			{
				byte[] serverBuffer = clientUdp.Receive(ref serverEP);
				ASCIIEncoding encoding = new ASCIIEncoding();
				serverMessages[2] = encoding.GetString(serverBuffer); 
				updateServerTimerWithNumber(2);
			}
		}
		catch (Exception e)
		{
			Debug.Log("Exception in start_client_57552: " + e.Message);
		}
		Debug.Log("Close start_client_57552 Thread");
	}
	
	/// <summary>
	/// Closes the sockets so the receive threads don't stay blocked after quitting.
	/// </summary>
	public void OnApplicationQuit()
	{
		closeClient();
	}
}
