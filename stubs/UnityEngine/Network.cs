// Stand-in for the Unity engine, written for this project (not Unity's code): the legacy network.
// There is no RakNet: each client holds one TCP connection to the server, which relays between its
// clients, and a message is one line of text. InitializeServer listens on its TCP port and Connect
// reaches it; the server first tells the client its player number. Network.Instantiate makes the
// copy here and on the other peers, from the prefab of the same index in the scene (every peer loads
// the same scene), with the same view id, owner and group; an RPC reaches the [RPC] methods of the
// view of that id on the peers that its mode or player names, with int, float, bool, string,
// NetworkViewID and NetworkPlayer arguments. The server keeps Instantiate and the buffered RPCs and
// replays them to a client that connects later. A scene's own views are numbered in the order the
// scene makes them, alike on every peer. The socket threads queue what comes in; the player loop
// (Poll) raises the connection callbacks and, while isMessageQueueRunning, carries the messages out;
// one whose view is not here yet waits for it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public enum RPCMode { Server, Others, OthersBuffered = 5, All = 2, AllBuffered = 6 }
	public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15, AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2 }
	public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
	public enum NetworkStateSynchronization { Off, ReliableDeltaCompressed, Unreliable }

	public struct NetworkPlayer
	{
		internal int index;
		internal string address;
		internal int portNumber;
		internal NetworkPlayer(int index, string address, int port) { this.index = index; this.address = address; portNumber = port; }
		public string ipAddress { get { return address ?? "127.0.0.1"; } }
		public int port { get { return portNumber; } }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
		public override bool Equals(object o) { return o is NetworkPlayer && this == (NetworkPlayer)o; }
		public override int GetHashCode() { return index; }
		public override string ToString() { return index.ToString(); }
	}

	public struct NetworkViewID
	{
		internal int id;
		internal NetworkPlayer creator;
		public static NetworkViewID unassigned { get { return new NetworkViewID(); } }
		public bool isMine { get { return creator == Network.player; } }
		public NetworkPlayer owner { get { return creator; } }
		public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.id == b.id; }
		public static bool operator !=(NetworkViewID a, NetworkViewID b) { return a.id != b.id; }
		public override bool Equals(object o) { return o is NetworkViewID && this == (NetworkViewID)o; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return id == 0 ? "Unassigned" : id < 0 ? "SceneID: " + -id : "AllocatedID: " + id; }
	}

	public struct NetworkMessageInfo
	{
		public double timestamp;
		public NetworkPlayer sender;
		public NetworkView networkView;
	}

	public sealed class NetworkView : Behaviour
	{
		static int lastId;
		[NonSerialized] NetworkViewID id;
		public Component observed;
		public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
		public int group;

		public NetworkViewID viewID
		{
			get { if (id.id == 0) id = Allocate(); return id; }
			set { id = value; }
		}
		public bool isMine { get { return viewID.isMine; } }
		public NetworkPlayer owner { get { return viewID.owner; } }
		internal static NetworkViewID Allocate() { return new NetworkViewID { id = Network.player.index * 100000 + ++lastId, creator = Network.player }; }

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			bool server = mode == RPCMode.Server;
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered || server && !Network.isClient) Deliver(name, args, Network.player);
			if (!server || Network.isClient)
				Network.Send("R", server ? 0 : -1, group, mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered, viewID, " " + name + Network.Encode(args));
		}
		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			if (target == Network.player) Deliver(name, args, Network.player);
			else Network.Send("R", target.index, group, false, viewID, " " + name + Network.Encode(args));
		}

		/// <summary>Calls the [RPC] method of that name on this view's object, with the message info where it takes one.</summary>
		internal void Deliver(string name, object[] args, NetworkPlayer sender)
		{
			bool found = false;
			foreach (Component c in gameObject.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && !found; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name || !m.IsDefined(typeof(RPC), true)) continue;
						ParameterInfo[] ps = m.GetParameters();
						object[] call = args;
						if (ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(NetworkMessageInfo))
						{
							call = new object[args.Length + 1];
							args.CopyTo(call, 0);
							call[args.Length] = new NetworkMessageInfo { timestamp = Time.realtimeSinceStartup, sender = sender, networkView = this };
						}
						else if (ps.Length != args.Length) continue;
						found = true;
						try { m.Invoke(c, call); }
						catch (TargetInvocationException e) { PlayerLoop.LogException(e.InnerException); }
						break;
					}
			}
			if (!found) Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to'" + gameObject.name + "'");
		}
	}

	public static class Network
	{
		public static NetworkPeerType peerType { get; private set; }
		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
		public static NetworkPlayer player { get; private set; }
		public static NetworkPlayer[] connections { get { return players.ToArray(); } }
		public static float sendRate = 15;
		public static bool isMessageQueueRunning = true;

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			peerType = NetworkPeerType.Server;
			player = new NetworkPlayer(0, "127.0.0.1", listenPort);
			try
			{
				listener = new TcpListener(IPAddress.Any, listenPort);
				listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				listener.Start();
			}
			catch (SocketException e)
			{
				Debug.LogError("Failed to initialize network interface. Is the listen port already in use? " + e.Message);
				peerType = NetworkPeerType.Disconnected;
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			int current = session;
			TcpListener accepting = listener;
			Run(() => Accept(accepting, current));
			PlayerLoop.SendToAll("OnServerInitialized", null, false);
			return NetworkConnectionError.NoError;
		}

		/// <summary>Takes the clients in: each gets its number and what the server keeps, OnPlayerConnected, and OnPlayerDisconnected when it goes.</summary>
		static void Accept(TcpListener accepting, int current)
		{
			try
			{
				while (true)
				{
					TcpClient client = accepting.AcceptTcpClient();
					IPEndPoint remote = (IPEndPoint)client.Client.RemoteEndPoint;
					NetworkPlayer newPlayer = new NetworkPlayer(Interlocked.Increment(ref lastPlayer), remote.Address.ToString(), remote.Port);
					Stream stream = client.GetStream();
					Write(stream, newPlayer.index + "\n");
					if (!Keep(client, current)) return;
					Raise(current, () =>
					{
						links[newPlayer.index] = stream;
						foreach (string[] kept in buffer) if (kept[1] != newPlayer.index.ToString()) Write(stream, string.Join(" ", kept) + "\n");
						PlayerLoop.SendToAll("OnPlayerConnected", newPlayer, true);
						players.Add(newPlayer);
					});
					Run(() =>
					{
						Read(client, new StreamReader(stream, Encoding.ASCII), current);
						Raise(current, () => { links.Remove(newPlayer.index); if (players.Remove(newPlayer)) PlayerLoop.SendToAll("OnPlayerDisconnected", newPlayer, true); });
					});
				}
			}
			catch (Exception) { }
		}

		public static NetworkConnectionError Connect(string ip, int port)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			peerType = NetworkPeerType.Connecting;
			int current = session;
			Run(() =>
			{
				TcpClient client = new TcpClient(AddressFamily.InterNetwork);
				StreamReader reader;
				string number;
				try
				{
					if (!client.ConnectAsync(ip, port).Wait(5000)) throw new TimeoutException();
					client.ReceiveTimeout = 5000;
					reader = new StreamReader(client.GetStream(), Encoding.ASCII);
					number = reader.ReadLine();
					if (number == null) throw new IOException("closed");
					client.ReceiveTimeout = 0;
				}
				catch (Exception)
				{
					client.Close();
					Raise(current, () => { peerType = NetworkPeerType.Disconnected; PlayerLoop.SendToAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed, true); });
					return;
				}
				IPEndPoint local = (IPEndPoint)client.Client.LocalEndPoint, remote = (IPEndPoint)client.Client.RemoteEndPoint;
				if (!Keep(client, current)) return;
				Raise(current, () =>
				{
					peerType = NetworkPeerType.Client;
					player = new NetworkPlayer(int.Parse(number), local.Address.ToString(), local.Port);
					players.Add(new NetworkPlayer(0, remote.Address.ToString(), port));
					links[0] = client.GetStream();
					PlayerLoop.SendToAll("OnConnectedToServer", null, false);
				});
				Read(client, reader, current);
				Raise(current, () => { peerType = NetworkPeerType.Disconnected; Forget(); PlayerLoop.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.LostConnection, true); });
			});
			return NetworkConnectionError.NoError;
		}

		/// <summary>Closes the connections; the server too is told OnDisconnectedFromServer, as Unity tells it.</summary>
		public static void Disconnect()
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			peerType = NetworkPeerType.Disconnected;
			lock (events) { session++; events.Clear(); incoming.Clear(); }
			if (listener != null) listener.Stop();
			listener = null;
			lock (sockets) { foreach (TcpClient client in sockets) client.Close(); sockets.Clear(); }
			Forget();
			PlayerLoop.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected, true);
		}

		static readonly List<NetworkPlayer> players = new List<NetworkPlayer>();
		static readonly Queue<Action> events = new Queue<Action>();
		static readonly List<TcpClient> sockets = new List<TcpClient>();
		/// <summary>The connections by the number of the player at their other end: a client's one is 0, the server.</summary>
		static readonly Dictionary<int, Stream> links = new Dictionary<int, Stream>();
		/// <summary>The messages (a line's fields) that came in, those that wait for their view, and those the server keeps for later clients.</summary>
		static readonly List<string[]> incoming = new List<string[]>(), waiting = new List<string[]>(), buffer = new List<string[]>();
		static TcpListener listener;
		static int session, lastPlayer;

		static void Run(ThreadStart start) { new Thread(start) { IsBackground = true }.Start(); }

		/// <summary>Queues a callback of this connection (none once it is closed) for the player loop.</summary>
		static void Raise(int current, Action callback) { lock (events) if (current == session) events.Enqueue(callback); }

		/// <summary>Keeps the connection to close it at Disconnect, unless it was closed meanwhile.</summary>
		static bool Keep(TcpClient client, int current)
		{
			lock (events) lock (sockets)
			{
				if (current != session) { client.Close(); return false; }
				sockets.Add(client);
				return true;
			}
		}

		/// <summary>Queues the messages that come in until the other side closes the connection.</summary>
		static void Read(TcpClient client, StreamReader reader, int current)
		{
			try { for (string line; (line = reader.ReadLine()) != null; ) lock (events) if (current == session) incoming.Add(line.Split(' ')); }
			catch (Exception) { }
			client.Close();
			lock (sockets) sockets.Remove(client);
		}

		static void Forget() { players.Clear(); links.Clear(); waiting.Clear(); buffer.Clear(); }

		/// <summary>Raises the queued callbacks, then carries out the messages; the player loop calls it once a frame.</summary>
		internal static void Poll()
		{
			while (true)
			{
				Action callback;
				lock (events) { if (events.Count == 0) break; callback = events.Dequeue(); }
				callback();
			}
			if (!isMessageQueueRunning) return;
			List<string[]> arrived;
			lock (events) { arrived = new List<string[]>(incoming); incoming.Clear(); }
			foreach (string[] f in arrived)
			{
				if (isServer) Route(f);
				if (!isServer || int.Parse(f[2]) <= 0) waiting.Add(f);
			}
			foreach (string[] f in waiting.ToArray()) if (Apply(f)) waiting.Remove(f);
		}

		/// <summary>
		/// A message: its kind (I instantiate, R an RPC, D destroy), sender, target (a player's number,
		/// or -1 for all but the sender), group, whether it is buffered, view id, and what its kind adds.
		/// </summary>
		internal static void Send(string kind, int target, int group, bool buffered, NetworkViewID view, string rest)
		{
			Route((kind + " " + player.index + " " + target + " " + group + " " + (buffered ? 1 : 0) + " " + View(view) + rest).Split(' '));
		}

		/// <summary>A client sends a message to the server; the server keeps a buffered one and passes it to the clients that its target names, but its sender.</summary>
		static void Route(string[] f)
		{
			int target = int.Parse(f[2]);
			string line = string.Join(" ", f) + "\n";
			if (isServer && f[4] == "1") buffer.Add(f);
			foreach (KeyValuePair<int, Stream> link in new List<KeyValuePair<int, Stream>>(links))
				if (link.Key.ToString() != f[1] && (isClient || target < 0 || target == link.Key)) Write(link.Value, line);
		}

		static void Write(Stream stream, string line)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(line);
			// A connection that has closed is told to the loop by its reader.
			try { stream.Write(bytes, 0, bytes.Length); }
			catch (Exception) { }
		}

		/// <summary>Carries a message out here; false while the view that it names is not here yet.</summary>
		static bool Apply(string[] f)
		{
			NetworkViewID id = ViewID(f[5]);
			NetworkPlayer sender = Player(int.Parse(f[1]));
			if (f[0] == "I")
			{
				Make(PlayerLoop.prefabs[int.Parse(f[6])], new Vector3(Float(f[7]), Float(f[8]), Float(f[9])), new Quaternion(Float(f[10]), Float(f[11]), Float(f[12]), Float(f[13])), id, int.Parse(f[3]), sender);
				return true;
			}
			NetworkView view = Find(id);
			if (view == null) return f[0] == "D";
			if (f[0] == "D") Object.Destroy(view.gameObject);
			else view.Deliver(f[6], Decode(f, 7), sender);
			return true;
		}

		static NetworkView Find(NetworkViewID id)
		{
			foreach (NetworkView view in Views()) if (view.viewID == id) return view;
			return null;
		}

		/// <summary>The views of the scene's objects, active or not.</summary>
		static IEnumerable<NetworkView> Views()
		{
			foreach (GameObject go in PlayerLoop.sceneObjects.ToArray())
			{
				NetworkView view = go.destroyed ? null : go.networkView;
				if (view != null) yield return view;
			}
		}

		static NetworkPlayer Player(int index)
		{
			foreach (NetworkPlayer p in players) if (p.index == index) return p;
			return index == player.index ? player : new NetworkPlayer(index, null, 0);
		}

		static string View(NetworkViewID id) { return id.id + ":" + id.creator.index; }
		static NetworkViewID ViewID(string text)
		{
			string[] parts = text.Split(':');
			return new NetworkViewID { id = int.Parse(parts[0]), creator = Player(int.Parse(parts[1])) };
		}
		static string Text(float value) { return value.ToString("R", CultureInfo.InvariantCulture); }
		static float Float(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

		/// <summary>An RPC's arguments, each a type letter and its value.</summary>
		internal static string Encode(object[] args)
		{
			StringBuilder text = new StringBuilder();
			foreach (object a in args)
			{
				text.Append(' ');
				if (a is NetworkViewID) text.Append('v').Append(View((NetworkViewID)a));
				else if (a is NetworkPlayer) text.Append('p').Append(((NetworkPlayer)a).index);
				else if (a is string) text.Append('s').Append(Uri.EscapeDataString((string)a));
				else if (a is bool) text.Append((bool)a ? "b1" : "b0");
				else if (a is float) text.Append('f').Append(Text((float)a));
				else text.Append('i').Append((int)a);
			}
			return text.ToString();
		}

		static object[] Decode(string[] f, int first)
		{
			object[] args = new object[f.Length - first];
			for (int i = 0; i < args.Length; i++)
			{
				string value = f[first + i].Substring(1);
				switch (f[first + i][0])
				{
					case 'v': args[i] = ViewID(value); break;
					case 'p': args[i] = Player(int.Parse(value)); break;
					case 's': args[i] = Uri.UnescapeDataString(value); break;
					case 'b': args[i] = value == "1"; break;
					case 'f': args[i] = Float(value); break;
					default: args[i] = int.Parse(value); break;
				}
			}
			return args;
		}

		/// <summary>The scene's own views, numbered in the order the scene made them.</summary>
		internal static void NumberViews(List<GameObject> scene)
		{
			int number = 0;
			foreach (GameObject go in scene)
				foreach (Component c in go.components)
					if (c is NetworkView) ((NetworkView)c).viewID = new NetworkViewID { id = -++number };
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			NetworkViewID id = NetworkView.Allocate();
			GameObject original = prefab as GameObject ?? ((Component)prefab).gameObject;
			Send("I", -1, group, true, id, " " + PlayerLoop.prefabs.IndexOf(original) + " " + Text(position.x) + " " + Text(position.y) + " " + Text(position.z)
				+ " " + Text(rotation.x) + " " + Text(rotation.y) + " " + Text(rotation.z) + " " + Text(rotation.w));
			return Make(prefab, position, rotation, id, group, player);
		}

		/// <summary>The copy of a prefab with its view id and group, told OnNetworkInstantiate.</summary>
		static Object Make(Object prefab, Vector3 position, Quaternion rotation, NetworkViewID id, int group, NetworkPlayer sender)
		{
			Object copy = Object.Instantiate(prefab, position, rotation);
			GameObject go = copy as GameObject ?? ((Component)copy).gameObject;
			if (go.networkView != null) { go.networkView.viewID = id; go.networkView.group = group; }
			foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour), true))
				PlayerLoop.Call(c, "OnNetworkInstantiate", new NetworkMessageInfo { timestamp = Time.realtimeSinceStartup, sender = sender, networkView = go.networkView }, true);
			return copy;
		}

		/// <summary>What the server keeps of a player's RPCs in the group is dropped.</summary>
		public static void RemoveRPCs(NetworkPlayer player, int group) { buffer.RemoveAll(f => f[0] == "R" && f[1] == player.index.ToString() && f[3] == group.ToString()); }
		public static void RemoveRPCsInGroup(int group) { buffer.RemoveAll(f => f[0] == "R" && f[3] == group.ToString()); }

		/// <summary>The objects that the player instantiated go here and on the other peers, and are not made for later clients.</summary>
		public static void DestroyPlayerObjects(NetworkPlayer player)
		{
			buffer.RemoveAll(f => f[0] == "I" && f[1] == player.index.ToString());
			foreach (NetworkView view in Views())
			{
				if (view.owner != player) continue;
				Send("D", -1, 0, false, view.viewID, "");
				Object.Destroy(view.gameObject);
			}
		}

		public static void SetLevelPrefix(int prefix) { }
		public static void SetSendingEnabled(int group, bool enabled) { }
	}
}
