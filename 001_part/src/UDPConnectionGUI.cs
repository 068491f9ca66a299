using UnityEngine;
using System;
using System.Text;
using System.Threading;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Host side starts the game server plus a background UDP announcer; client side connects straight
/// to NetworkOptions.serverName.
/// </summary>
public class UDPConnectionGUI : MonoBehaviour {

	//for UDP
	public string ip_broadcast = "255.255.255.255"; //broadcast address for announcing the server
	int listenPort = 25001; //UNIQUE for Unity only ,a VERY important part of TCP and UDP port
	UdpClient server; //for UDP
	int broadcastPort; //for Server UDP Broadcast
	bool sendBroadcast; // broadcast flag
	string currentPlayerIPString; //for Server IP UDP Broadcast
	public static int CurrentConnectedPlayers;  //How many players connected to the server
	public string playerName="Unknown";

	/// <summary>
	/// Only clears the flag; the sender thread notices within one 250 ms sleep and then closes the
	/// socket.
	/// </summary>
	public void StopBroadcast() {
		sendBroadcast=false;
	}

	public void DisconnectFromGame()
	{
		sendBroadcast=false;
		NetworkOptions.isNetworkGame = false;
		Network.Disconnect();
		Network.RemoveRPCsInGroup(0);
		Network.RemoveRPCsInGroup(1);
        NetworkOptions.amIServer = false;

        Debug.Log("DisconnectFromGame() in UdpConnection");
	}

	public void Awake(){
		// Counts the host itself, so announcing continues while this is below NetGamePlayersCount.
		CurrentConnectedPlayers = 1;
		Debug.Log ("Start of UDPConnection");

		Network.sendRate = 15;
		NetworkOptions.inWarmUp = true;

		//Server code
		if (NetworkOptions.amIServer) 
		{
			broadcastPort=NetworkOptions.emptyPortNumber;


			Debug.Log("Start of UDP broadcast on "+broadcastPort+" port, and server on "+listenPort+" port");
			
			IPHostEntry host; //Getting local IP for clients UDP broadcast
			IPAddress localIP; //Getting local IP for clients UDP broadcast
			host = Dns.GetHostByName(Dns.GetHostName());
			// Takes the first resolved address, which may be IPv6 or not the LAN address.
			localIP =host.AddressList[0];
			currentPlayerIPString=localIP.ToString();
			
			Network.InitializeServer(8, listenPort, false);
			
			sendBroadcast=true;
			// Binds the same port the announcements are sent to, so another UdpClient already
			// bound to that port on this machine makes this constructor throw.
			server=new UdpClient(broadcastPort);
			Thread thread=new Thread(new ThreadStart(start_server));
			thread.Start();
		}
		else
		{
			Network.Connect (NetworkOptions.serverName, listenPort);
		}
	}

	public void start_server() 
	{ 
		try
		{ 
			ASCIIEncoding encoding=new ASCIIEncoding();
            
			while(sendBroadcast) //send broadcast while broadcasting is enabled
			{
				// Sending stops once the match is full but the loop keeps polling, so announcing
				// resumes if the count drops while sendBroadcast is still true.
				if (CurrentConnectedPlayers<NetworkOptions.NetGamePlayersCount) //If not all players connected
				{
					string sendString;

					if (NetworkOptions.isDominationGame)
					{
                        // No "\n" separates the address from the level name, so a reader cannot
                        // split those two fields on newlines; the other modes build the same
                        // layout.
                        sendString = "UPDATE YOUR VERSION!" + "\n" + 				         
				        currentPlayerIPString +
				        NetworkOptions.serverLevelName +
				        "\n" + "DomGame" + //Game type
				        "\n" + NetworkOptions.gameTimeAmount +
				        "\n" + NetworkOptions.targetDominationPoints + //Target points to win
				        "\n" + NetworkOptions.NetGamePlayersCount +
				        "\n" + broadcastPort +
				        "\n" + playerName +
						"\n" + NetworkOptions.currentVersion +
						"\n" + NetworkOptions.minimumSupportingVersion;
					}
					else if (NetworkOptions.isTeamDeathmatch)
					{
                        sendString = "UPDATE YOUR VERSION!" + "\n" + 
				        currentPlayerIPString +
				        NetworkOptions.serverLevelName +
				        "\n" + "TeamGame" + //Game type
				        "\n" + NetworkOptions.gameTimeAmount +
				        "\n" + NetworkOptions.countOfFragsToEndLevel +
				        "\n" + NetworkOptions.NetGamePlayersCount +
				        "\n" + broadcastPort +
				        "\n" + playerName +
						"\n" + NetworkOptions.currentVersion +
						"\n" + NetworkOptions.minimumSupportingVersion;
					}
					else //Deathmatch
					{
                        sendString = "UPDATE YOUR VERSION!" + "\n" + 
				        currentPlayerIPString +
				        NetworkOptions.serverLevelName +
				        "\n" + "DMGame" + //Game type
				        "\n" + NetworkOptions.gameTimeAmount +
				        "\n" + NetworkOptions.countOfFragsToEndLevel +
				        "\n" + NetworkOptions.NetGamePlayersCount +
				        "\n" + broadcastPort +
				        "\n" + playerName +
						"\n" + NetworkOptions.currentVersion +
						"\n" + NetworkOptions.minimumSupportingVersion;
					}

					byte[] sendBytes=encoding.GetBytes(sendString);
					server.Send(sendBytes, sendBytes.Length, ip_broadcast, broadcastPort);        		
				}
				Thread.Sleep(250); //four times per second
			}
		}
		catch(Exception e)
		{
			Debug.Log("Error Exception in start_server: "+e.Message);
		}
		// Runs after the loop ends or after any exception, so the socket is closed either way; the
		// thread exits here.
		server.Close ();
		Debug.Log("stop UDP broadcast");
	}

	public void  OnApplicationQuit(){
		DisconnectFromGame();
	}

}
