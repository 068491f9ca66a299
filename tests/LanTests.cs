using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// LAN games on loopback: a hosted game as the host list starts it, the menu's join list, and a
/// joined game. In one process a sender is bound to the port it sends to (the peers of a real game
/// are two machines), so what the game sends is read from its own socket.
/// </summary>
public class LanTests
{
	static byte[] Ascii(string text) { return Encoding.ASCII.GetBytes(text); }

	static void Send(string text, int port)
	{
		using (UdpClient udp = new UdpClient()) udp.Send(Ascii(text), text.Length, "127.0.0.1", port);
	}

	/// <summary>The frames run until the condition holds, giving the socket threads real time too.</summary>
	static bool Until(Func<bool> condition)
	{
		for (int i = 0; i < 300 && !condition(); i++) { Program.Frame(); Thread.Sleep(5); }
		return condition();
	}

	static UdpClient Socket(Type type, string field, object owner = null)
	{
		UdpClient udp = (UdpClient)type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue(owner);
		udp.Client.ReceiveTimeout = 2000;
		return udp;
	}

	static string Announcement(string level, string name) { return "UPDATE YOUR VERSION!\n127.0.0.1\n" + level + "\nDMGame\n300\n5\n5\n57550\n" + name + "\n1.1\n1.1"; }

	/// <summary>A game announced to one of LookForServer's ports, listed once UpdateJoinList has run.</summary>
	static void Listed(string announcement, int port)
	{
		Send(announcement, port);
		Assert.True(Until(() => GameObject.Find("JoinTransform").transform.childCount == 1));
		Program.Wait(0.6f);
	}

	/// <summary>A game on the first arena, by default a deathmatch for the player and 4 places, from the host list's call; LEAVE at the end, whatever happens.</summary>
	static void Hosted(Action test, string game = "0 0 4 5 300")
	{
		Game.ToStartMenu();
		Program.Execute("call GameManager.StartHostGame " + game);
		try
		{
			Assert.True(Until(() => Application.loadedLevelName == "level_01_nikNET"));
			Assert.True(Network.isServer);
			test();
		}
		finally { Leave(); }
		Assert.Contains("OnDisconnectedFromServer() in ServerUDPManager", Game.Log);
	}

	/// <summary>LEAVE from the pause menu, once the announcement to this machine has stopped (the menu's LookForServer would list it).</summary>
	static void Leave()
	{
		UDPConnectionGUI gui = (UDPConnectionGUI)UnityEngine.Object.FindObjectOfType(typeof(UDPConnectionGUI));
		if (gui && Game.Count("stop UDP broadcast") < Game.Count("Start of UDP broadcast"))
		{
			gui.StopBroadcast();
			Until(() => Game.Count("stop UDP broadcast") == Game.Count("Start of UDP broadcast"));
		}
		Game.Tap("240 16", "240 110");
		if (gui && Network.peerType != NetworkPeerType.Disconnected) gui.DisconnectFromGame();
		Until(() => Application.loadedLevelName == "MainMenu");
		// The menu's scripts start (LookForServer takes its ports) before a test goes on.
		Program.Wait(0.1f);
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
	}

	[Fact]
	public void AHostedGameIsAnnouncedAndFilledWithBotsAtTheStart()
	{
		Hosted(() =>
		{
			UDPConnectionGUI gui = (UDPConnectionGUI)UnityEngine.Object.FindObjectOfType(typeof(UDPConnectionGUI));
			Assert.Equal("127.0.0.1", gui.ip_broadcast);
			IPEndPoint from = null;
			string text = Encoding.ASCII.GetString(Socket(typeof(UDPConnectionGUI), "server", gui).Receive(ref from));
			Assert.Equal("UPDATE YOUR VERSION!\n" + Dns.GetHostByName(Dns.GetHostName()).AddressList[0] + "\nlevel_01_nikNET\nDMGame\n300\n5\n5\n"
				+ NetworkOptions.emptyPortNumber + "\n" + GUIManagerMainScene.GetPlayerName() + "\n1.1\n1.1", text);
			Assert.Contains(" In TCPReceiveThread.InitializeServer() _BaseBroadcastPort=" + (NetworkOptions.emptyPortNumber + 10), Game.Log);

			int stops = Game.Count("stop UDP broadcast");
			Game.Tap("292 264");
			Assert.True(Until(() => Game.Count("stop UDP broadcast") > stops));
			Program.Wait(4);
			Assert.Equal(4, GameObject.FindGameObjectsWithTag("Enemy").Length);
			Assert.Equal(5, GameSingleton.GetPlayers().Length);
		});
	}

	[Fact]
	public void ABotsTaranSearchItsPartnersAndAnAcidPoolPassOverADestroyedBall()
	{
		Hosted(() =>
		{
			Game.Tap("292 264");
			Program.Wait(4);
			GameObject[] bots = GameObject.FindGameObjectsWithTag("Enemy");
			NetAI ai = bots[0].GetComponent<NetAI>();
			bots[0].GetComponent<BallHealthSystem>().hasTaran = true;
			ai.taranTarget = null;
			// The ball stays in the team list until the list is next rebuilt.
			UnityEngine.Object.DestroyImmediate(bots[1]);
			ai.CanSeeTarget();
			bots[0].GetComponent<NetInfoForDomination>().GetMyPartners();
			AcidScript acid = new GameObject("AcidPool").AddComponent<AcidScript>();
			acid.Start();
			acid.Update();
		});
	}

	[Fact]
	public void TheServerTakesOnlyTheRedBotsThatTheClientsLeft()
	{
		Hosted(() =>
		{
			// 5 places and 2 clients: the clients get no bots, the server 2, and red lacks one beside the host's player.
			TcpClient[] clients = { new TcpClient("127.0.0.1", 25001), new TcpClient("127.0.0.1", 25001) };
			Assert.True(Until(() => Network.connections.Length == 2));
			Game.Tap("292 264");
			Program.Wait(4);
			GameObject[] bots = GameObject.FindGameObjectsWithTag("Enemy");
			Assert.Equal(2, bots.Length);
			Assert.Equal(1, bots.Count(b => b.GetComponent<BallHealthSystem>().teamNumber == 1));
			foreach (TcpClient client in clients) client.Close();
			Assert.True(Until(() => Network.connections.Length == 0));
		}, "1 0 4 5 300");
	}

	[Fact]
	public void ABotReplacedByAnotherLeavesTheBallLists()
	{
		Hosted(() =>
		{
			Game.Tap("292 264");
			Program.Wait(4);
			NetworkManager manager = (NetworkManager)UnityEngine.Object.FindObjectOfType(typeof(NetworkManager));
			UnityEngine.Object.Destroy(GameObject.FindWithTag("Enemy"));
			GameObject bot = ((NetAIManager)UnityEngine.Object.FindObjectOfType(typeof(NetAIManager))).InstantiateNewEnemy();
			Program.Frame();
			manager.FindAllWarBalls();
			Assert.Contains(bot, manager.warBalls);
			Assert.True(manager.warBalls.All(b => b != null));
		});
	}

	[Fact]
	public void ChangingTargetsTakesTheNearestBallInTheChosenDirection()
	{
		Hosted(() =>
		{
			Game.Tap("292 264");
			Program.Wait(4);
			NetworkManager manager = (NetworkManager)UnityEngine.Object.FindObjectOfType(typeof(NetworkManager));
			// The player far away; the bots at 0, 30, -30 and 90 degrees around the origin, the first one targeted.
			GameObject[] bots = GameObject.FindGameObjectsWithTag("Enemy");
			GameObject.FindWithTag("Player").transform.position = new Vector3(100, 0, 100);
			int[] angles = { 0, 30, -30, 90 };
			for (int i = 0; i < 4; i++) bots[i].transform.position = new Vector3(5 * Mathf.Cos(angles[i] * Mathf.Deg2Rad), 0, 5 * Mathf.Sin(angles[i] * Mathf.Deg2Rad));
			Assert.Same(bots[1].transform, manager.findClosestNextPlayer(Vector3.zero, 20, bots[0].transform, true, 0));
			Assert.Same(bots[2].transform, manager.findClosestNextPlayer(Vector3.zero, 20, bots[0].transform, false, 0));
		});
	}

	[Fact]
	public void PositionsAndShotsGoThroughTheThreadsAndAreRelayedToTheClients()
	{
		Hosted(() =>
		{
			Program.Wait(2);
			TcpClient client = new TcpClient("127.0.0.1", 25001);
			Assert.True(Until(() => Network.connections.Length == 1));
			Assert.Contains("In OnPlayerConnected player.ipAddress=127.0.0.1", Game.Log);

			// A client's lines come in on base + 10; the server relays them, with its own ball's, on base + 5.
			// The threads restart for the new client, so the lines are sent as a client repeats them.
			Thread.Sleep(100);
			UdpClient relayed = Socket(typeof(TCPSendThread), "server");
			string[] lines = { "0&1&0.5&2&0&90&0&77&5&0&0&0", "1&1&ua&77&3&4&0.5&6", "1&0&1&77&0" };
			Game.Tap("420 60");
			string ball = GameObject.FindWithTag("Player").networkView.viewID.ToString().Replace("AllocatedID: ", "");
			string received = "";
			Assert.True(Until(() =>
			{
				IPEndPoint from = null;
				if (Time.frameCount % 20 == 0) Send(string.Join("\n", lines), NetworkOptions.emptyPortNumber + 10);
				while (relayed.Available > 0) received += "\n" + Encoding.ASCII.GetString(relayed.Receive(ref from));
				return lines.All(l => received.Contains(l)) && received.Contains("&" + ball + "&") && received.Contains("\n1&0&ua&" + ball + "&0");
			}));
			Assert.True(Until(() => Game.Log.Contains("DON'T FIND curNVID=AllocatedID: 77 IN AllObjects")));

			client.Close();
			Assert.True(Until(() => Network.connections.Length == 0));
			Assert.Contains("In OnPlayerDisconnected player.ip=127.0.0.1", Game.Log);
		});
	}

	/// <summary>A send buffer whose first Count keeps the sending thread inside the buffer's lock.</summary>
	class HeldBuffer : ArrayList
	{
		public ManualResetEvent held = new ManualResetEvent(false);
		int asked;
		public override int Count { get { if (Interlocked.Increment(ref asked) == 1) { held.Set(); Thread.Sleep(Timeout.Infinite); } return base.Count; } }
	}

	[Fact]
	public void AClientAddedWhileTheSendingThreadHoldsTheBufferLeavesTheBufferFree()
	{
		TCPSendThread.InitializeServer(NetworkOptions.emptyPortNumber + 5);
		FieldInfo field = typeof(TCPSendThread).GetField("SendBuffer", BindingFlags.NonPublic | BindingFlags.Static);
		HeldBuffer buffer = new HeldBuffer();
		field.SetValue(null, buffer);
		try
		{
			Assert.True(buffer.held.WaitOne(2000));
			TCPSendThread.AddClientWithIp("127.0.0.1");
			Assert.True(Monitor.TryEnter(buffer, 2000));
			Monitor.Exit(buffer);
		}
		finally
		{
			field.SetValue(null, new ArrayList());
			TCPSendThread.Disconnect();
		}
	}

	[Fact]
	public void NetworkRigidbodyPlaysTheStatesBackAFewHundredthsLate()
	{
		Hosted(() =>
		{
			Program.Wait(1);
			((NetPlayerRelativeControl)UnityEngine.Object.FindObjectOfType(typeof(NetPlayerRelativeControl))).enabled = false;
			NetworkRigidbody body = GameObject.FindWithTag("Player").GetComponent<NetworkRigidbody>();
			body.enabled = true;
			Vector3 a = new Vector3(0, 0.5f, 0), b = new Vector3(2, 0.5f, 0), c = new Vector3(2, 0.5f, 4), velocity = new Vector3(0, 0, 10);
			body.SaveNewState(a, Quaternion.identity, Vector3.zero, 1);
			float ta = Time.timeSinceLevelLoad;
			Program.Wait(0.1f);
			body.SaveNewState(b, Quaternion.identity, Vector3.zero, 2);
			float tb = Time.timeSinceLevelLoad;
			for (int i = 0; i < 4; i++)
			{
				Program.Frame();
				float t = (Time.timeSinceLevelLoad - NetworkOptions.m_InterpolationBackTime - ta) / (tb - ta);
				Assert.True(t > 0 && t < 1);
				Assert.Equal(a.x + t * (b.x - a.x), body.transform.position.x, 3);
			}
			Program.Wait(0.1f);
			Assert.Equal(b, body.transform.position);

			// An older packet is dropped; the newest is extrapolated along its velocity, for at most 0.15 s.
			body.SaveNewState(a, Quaternion.identity, Vector3.zero, 2);
			body.SaveNewState(c, Quaternion.identity, velocity, 3);
			float tc = Time.timeSinceLevelLoad;
			Program.Wait(0.1f);
			Assert.Equal(c.z + velocity.z * (Time.timeSinceLevelLoad - NetworkOptions.m_InterpolationBackTime - tc), body.transform.position.z, 3);
			Program.Wait(0.3f);
			Vector3 stopped = body.transform.position;
			Program.Wait(0.1f);
			Assert.Equal(stopped, body.transform.position);
			Assert.True(stopped.z - c.z <= velocity.z * NetworkOptions.m_ExtrapolationLimit + 0.001f);
		});
	}

	[Fact]
	public void AnnouncedGamesAreListedUntilTheyFallSilent()
	{
		Game.ToStartMenu();
		Game.Tap("240 175", "240 175");
		Transform join = GameObject.Find("JoinTransform").transform;
		zaltaLinList list = GameObject.Find("JOIN_LIST").GetComponent<zaltaLinList>();

		Listed(Announcement("level_01_nikNET", "Tester"), 57551);
		Assert.Equal(new[] { "Tester" }, list.captions);
		Assert.Equal("DM max players 5\nVic: 05 frags 05 min ", list.content[0]);
		Program.Wait(2);
		Assert.Equal(0, join.childCount);
		Assert.Equal(0, list.elementCount);

		// Too few fields: setServerNameAndLevel's exception is logged and the menu goes on.
		Send("UPDATE YOUR VERSION!\n127.0.0.1\nlevel_01_nikNET", 57552);
		Assert.True(Until(() => Game.Log.Contains("IndexOutOfRangeException: Index was outside the bounds of the array.\n  at MenuItemScript.setServerNameAndLevel")));
		Program.Wait(2);
		Assert.Equal(0, join.childCount);

		// Unpaid, a game on a level past the second is shown locked and not joined.
		Listed(Announcement("level_01mNET", "Locked"), 57551);
		Game.Tap("240 180");
		Assert.Contains("Locked: elementID = 32 value = 0", Game.Log);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Program.Wait(2);
	}

	[Fact]
	public void AMenuItemTakesTheModeOfTheLastAnnouncement()
	{
		Game.ToStartMenu();
		MenuItemScript item = new GameObject("Announced").AddComponent<MenuItemScript>();
		item.setServerNameAndLevel(Announcement("level_01_nikNET", "Tester").Replace("DMGame", "DomGame"));
		item.setServerNameAndLevel(Announcement("level_01_nikNET", "Tester").Replace("DMGame", "TeamGame"));
		UnityEngine.Object.Destroy(item.gameObject);
		Assert.False(item.isNetDominationGame);
		Assert.True(item.isNetTeamDeathmatch);
	}

	[Fact]
	public void ATapOnAListedGameJoinsIt()
	{
		// With no server the connection fails and the client goes back to the menu.
		Game.ToStartMenu();
		Game.Tap("240 175", "240 175");
		Listed(Announcement("level_01_nikNET", "Tester"), 57550);
		Game.Tap("240 180");
		Assert.True(Until(() => Game.Log.Contains("Could not connect to server: ConnectionFailed")));
		Assert.True(Until(() => Application.loadedLevelName == "MainMenu"));
		Program.Wait(0.1f);

		TcpListener server = new TcpListener(IPAddress.Loopback, 25001);
		server.Start();
		try
		{
			Game.Tap("240 175", "240 175");
			Listed(Announcement("level_01_nikNET", "Tester"), 57550);
			Game.Tap("240 180");
			Assert.True(Until(() => server.Pending()));
			TcpClient accepted = server.AcceptTcpClient();
			accepted.GetStream().Write(Ascii("1\n"), 0, 2);
			Assert.True(Until(() => Network.isClient));
			Assert.Equal("level_01_nikNET", Application.loadedLevelName);
			Assert.Equal("127.0.0.1", Network.connections[0].ipAddress);
			Assert.True(Until(() => Game.Log.Contains("in start_receive_client")));
			Assert.Contains("In TCPSendThread.InitializeClient() broadcastPort=57560 serversIP=127.0.0.1", Game.Log);

			// The client's ball goes to the server's base + 10; the server's lines come in on base + 5.
			UdpClient sent = Socket(typeof(TCPSendThread), "client");
			string ball = GameObject.FindWithTag("Player").networkView.viewID.ToString().Replace("AllocatedID: ", "");
			Assert.True(int.Parse(ball) > 100000);
			string received = "";
			Assert.True(Until(() =>
			{
				IPEndPoint from = null;
				while (sent.Available > 0) received += "\n" + Encoding.ASCII.GetString(sent.Receive(ref from));
				return received.Contains("&" + ball + "&");
			}));
			Send("0&1&0.5&2&0&90&0&5&1&0&0&0", 57555);
			Assert.True(Until(() => Game.Log.Contains("DON'T FIND curNVID=AllocatedID: 5 IN AllObjects, count=")));

			// The server goes: the client is told and goes back to the menu.
			accepted.Close();
			Assert.True(Until(() => Application.loadedLevelName == "MainMenu"));
			Assert.Contains("OnDisconnectedFromServer() in ClientUDPManager", Game.Log);
			Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
			Program.Wait(0.1f);
		}
		finally
		{
			server.Stop();
			if (Network.peerType != NetworkPeerType.Disconnected) Leave();
		}
	}
}
