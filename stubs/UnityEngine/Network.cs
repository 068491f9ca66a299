// Stand-in for the Unity engine, written for this project (not Unity's code): the legacy network.
// There is no RakNet: an RPC reaches the [RPC] methods of this process's objects, Network.Instantiate
// makes a local copy with new view ids, and the connection callbacks are raised to every script.
// Connections are real: InitializeServer listens on its TCP port and Connect reaches it; the server
// tells the client its player number, and nothing else goes over the connection. The callbacks are
// queued by the socket threads and raised in the player loop (Poll).
using System;
using System.Collections.Generic;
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
		public override string ToString() { return id == 0 ? "Unassigned" : "AllocatedID: " + id; }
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
			get { if (id.id == 0) id = new NetworkViewID { id = Network.player.index * 100000 + ++lastId, creator = Network.player }; return id; }
			set { id = value; }
		}
		public bool isMine { get { return viewID.isMine; } }
		public NetworkPlayer owner { get { return viewID.owner; } }

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			bool local = mode == RPCMode.All || mode == RPCMode.AllBuffered || mode == RPCMode.Server && !Network.isClient;
			if (local) Deliver(name, args);
		}
		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			if (target == Network.player) Deliver(name, args);
		}

		/// <summary>Calls the [RPC] method of that name on this view's object, with the message info where it takes one.</summary>
		void Deliver(string name, object[] args)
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
							call[args.Length] = new NetworkMessageInfo { timestamp = Time.realtimeSinceStartup, sender = Network.player, networkView = this };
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

		/// <summary>Takes the clients in: each gets its number, OnPlayerConnected, and OnPlayerDisconnected when it goes.</summary>
		static void Accept(TcpListener accepting, int current)
		{
			try
			{
				while (true)
				{
					TcpClient client = accepting.AcceptTcpClient();
					IPEndPoint remote = (IPEndPoint)client.Client.RemoteEndPoint;
					NetworkPlayer newPlayer = new NetworkPlayer(Interlocked.Increment(ref lastPlayer), remote.Address.ToString(), remote.Port);
					byte[] number = Encoding.ASCII.GetBytes(newPlayer.index + "\n");
					client.GetStream().Write(number, 0, number.Length);
					if (!Keep(client, current)) return;
					Raise(current, () => { PlayerLoop.SendToAll("OnPlayerConnected", newPlayer, true); players.Add(newPlayer); });
					Run(() => { Watch(client); Raise(current, () => { if (players.Remove(newPlayer)) PlayerLoop.SendToAll("OnPlayerDisconnected", newPlayer, true); }); });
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
				string number;
				try
				{
					if (!client.ConnectAsync(ip, port).Wait(5000)) throw new TimeoutException();
					client.ReceiveTimeout = 5000;
					number = new StreamReader(client.GetStream(), Encoding.ASCII).ReadLine();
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
					PlayerLoop.SendToAll("OnConnectedToServer", null, false);
				});
				Watch(client);
				Raise(current, () => { peerType = NetworkPeerType.Disconnected; players.Clear(); PlayerLoop.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.LostConnection, true); });
			});
			return NetworkConnectionError.NoError;
		}

		/// <summary>Closes the connections; the server too is told OnDisconnectedFromServer, as Unity tells it.</summary>
		public static void Disconnect()
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			peerType = NetworkPeerType.Disconnected;
			lock (events) { session++; events.Clear(); }
			if (listener != null) listener.Stop();
			listener = null;
			lock (sockets) { foreach (TcpClient client in sockets) client.Close(); sockets.Clear(); }
			players.Clear();
			PlayerLoop.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected, true);
		}

		static readonly List<NetworkPlayer> players = new List<NetworkPlayer>();
		static readonly Queue<Action> events = new Queue<Action>();
		static readonly List<TcpClient> sockets = new List<TcpClient>();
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

		/// <summary>Waits until the other side closes the connection.</summary>
		static void Watch(TcpClient client)
		{
			try { while (client.GetStream().Read(new byte[64], 0, 64) > 0) { } }
			catch (Exception) { }
			client.Close();
			lock (sockets) sockets.Remove(client);
		}

		/// <summary>Raises the queued callbacks; the player loop calls it once a frame.</summary>
		internal static void Poll()
		{
			while (true)
			{
				Action callback;
				lock (events) { if (events.Count == 0) return; callback = events.Dequeue(); }
				callback();
			}
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			Object copy = Object.Instantiate(prefab, position, rotation);
			GameObject go = copy as GameObject ?? ((Component)copy).gameObject;
			foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour), true))
				PlayerLoop.Call(c, "OnNetworkInstantiate", new NetworkMessageInfo { timestamp = Time.realtimeSinceStartup, sender = player, networkView = go.networkView }, true);
			return copy;
		}

		public static void RemoveRPCs(NetworkPlayer player, int group) { }
		public static void RemoveRPCsInGroup(int group) { }
		public static void DestroyPlayerObjects(NetworkPlayer player) { }
		public static void SetLevelPrefix(int prefix) { }
		public static void SetSendingEnabled(int group, bool enabled) { }
	}
}
