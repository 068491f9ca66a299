// Stand-in for the Unity engine, written for this project (not Unity's code): the player loop.
// Scenes that the host registers, Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate/OnGUI,
// Invoke, coroutines, Destroy at the end of the frame, level loading, Time, Application, Debug.
// PlayerLoop's public members are the calls the host makes to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs a simulated player loop that the host drives. Start loads scene 0 by running its
	/// registered build action. Each Frame advances Time and runs Start for newly woken scripts,
	/// then runs FixedUpdate and Physics as often as the scaled time in an accumulator covers
	/// fixedDeltaTime. It then runs Update, a second round of Starts, due invokes, coroutines,
	/// LateUpdate and OnGUI, and ends by destroying objects that are due and loading any requested
	/// level. Scripts receive messages by reflection; lookups are cached per type, name and
	/// argument flag, and exceptions are logged rather than thrown.
	/// </summary>
	public static class PlayerLoop
	{
		internal sealed class Invocation { public string method; public float at, repeat; }

		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static bool buildingPrefab, loading;
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int pendingLevel = -1;
		static AsyncOperation pendingOperation;
		static float fixedAccumulator;

		/// <summary>Registers a scene under the next build index; build creates its objects.</summary>
		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static int sceneCount { get { return scenes.Count; } }

		/// <summary>A prefab: an object tree outside the scene, seen only through Instantiate; Network.Instantiate names it by its place among the scene's prefabs.</summary>
		public static GameObject Prefab(string name) { GameObject prefab = new GameObject(name, true); prefabs.Add(prefab); return prefab; }
		internal static readonly List<GameObject> prefabs = new List<GameObject>();

		/// <summary>The scene's objects, active or not.</summary>
		public static GameObject[] Objects() { return sceneObjects.FindAll(g => !g.destroyed).ToArray(); }

		/// <summary>Loads the first scene, as the player does at its start.</summary>
		public static void Start() { Load(0, false); }

		/// <summary>The player's end: OnApplicationQuit to the scene's scripts.</summary>
		public static void Quit() { SendToAll("OnApplicationQuit", null, false); }

		/// <summary>One frame of dt seconds (unscaled).</summary>
		public static void Frame(float dt)
		{
			Time.frameCount++;
			Time.unscaledDelta = dt;
			Time.realtimeSinceStartup += dt;
			float scaled = dt * Time.timeScale;
			Time.time += scaled;
			Time.timeSinceLevelLoad += scaled;

			RunStarts();
			Network.Poll();
			fixedAccumulator += scaled;
			while (fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				ForEachBehaviour(b => Call(b, "FixedUpdate", null, false));
				Physics.Step();
			}
			Time.deltaTime = scaled;
			ForEachBehaviour(b => Call(b, "Update", null, false));
			// As in Unity, what Update instantiated or activated starts before the invokes and coroutines go on.
			RunStarts();
			RunInvokes();
			RunCoroutines();
			ForEachBehaviour(b => Call(b, "LateUpdate", null, false));
			GUI.Frame(() => ForEachBehaviour(b => Call(b, "OnGUI", null, false)));
			EndOfFrame();
			Input.EndFrame();
		}

		static IEnumerable<MonoBehaviour> Behaviours(bool startedOnly)
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.destroyed || !go.active) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && b.enabled && b.awoken && (b.started || !startedOnly) && !go.destroyed && go.active)
						yield return b;
				}
			}
		}

		static void ForEachBehaviour(Action<MonoBehaviour> action) { foreach (MonoBehaviour b in Behaviours(true)) action(b); }

		static void RunStarts()
		{
			foreach (MonoBehaviour b in Behaviours(false))
				if (!b.started) { b.started = true; Call(b, "Start", null, false); }
		}

		static void RunInvokes()
		{
			foreach (GameObject go in sceneObjects.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.destroyed || go.destroyed) continue;
					foreach (Invocation i in b.invokes.ToArray())
					{
						if (i.at > Time.time || b.destroyed) continue;
						if (i.repeat >= 0) i.at += Math.Max(i.repeat, 0.0001f); else b.invokes.Remove(i);
						if (!Call(b, i.method, null, false)) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + i.method + " couldn't be called.");
					}
				}
		}

		static void RunCoroutines()
		{
			foreach (GameObject go in sceneObjects.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null) continue;
					foreach (Coroutine co in b.coroutines.ToArray())
						if (!co.done && co.lastStep != Time.frameCount && co.Ready) co.Step();
				}
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in toDestroy.ToArray())
				if (d.Value <= Time.time) { toDestroy.Remove(d); if (!d.Key.destroyed) DestroyNow(d.Key); }
			if (pendingLevel >= 0 && (pendingOperation == null || pendingOperation.requestedAt < Time.frameCount))
			{
				int level = pendingLevel;
				pendingLevel = -1;
				Load(level, true);
				if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation = null; }
			}
		}

		internal static void RequestLoad(int index, string name, AsyncOperation operation)
		{
			if (index < 0 || index >= scenes.Count)
			{
				Debug.LogError("Level '" + name + "' (" + index + ") couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = index;
			pendingOperation = operation;
			if (operation != null) operation.requestedAt = Time.frameCount;
		}

		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
		internal static bool isLoadingLevel { get { return pendingLevel >= 0; } }

		static void Load(int index, bool sendLoaded)
		{
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			toDestroy.RemoveAll(d => d.Key.destroyed);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			Time.timeSinceLevelLoad = 0;
			int first = sceneObjects.Count;
			prefabs.Clear();
			loading = true;
			try { scenes[index].Value(); }
			finally { loading = false; }
			Network.NumberViews(sceneObjects.GetRange(first, sceneObjects.Count - first));
			Debug.Log("Loaded level " + index + " (" + scenes[index].Key + ")");
			foreach (GameObject go in sceneObjects.GetRange(first, sceneObjects.Count - first).ToArray())
				if (go.active && !go.destroyed) Wake(go);
			if (sendLoaded)
				foreach (MonoBehaviour b in Behaviours(false)) Call(b, "OnLevelWasLoaded", index, true);
		}

		internal static void AddToScene(GameObject go)
		{
			go.inScene = true;
			sceneObjects.Add(go);
		}

		/// <summary>Brings a copied tree into the scene: Awake and OnEnable for its active objects.</summary>
		internal static void Enter(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(root.transform, all);
			foreach (GameObject go in all) { go.isPrefab = false; AddToScene(go); }
			foreach (GameObject go in all) if (go.active) Wake(go);
		}
		static void Collect(Transform t, List<GameObject> all)
		{
			all.Add(t.gameObject);
			foreach (Transform c in t.Children()) Collect(c, all);
		}

		internal static void Wake(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.awoken || b.destroyed) continue;
				b.awoken = true;
				Call(b, "Awake", null, false);
				if (b.enabled && !b.destroyed) Call(b, "OnEnable", null, false);
			}
		}

		internal static void Added(Component c)
		{
			if (!loading && c is MonoBehaviour && c.gameObject.active) Wake(c.gameObject);
		}

		internal static void ActivityChanged(GameObject go)
		{
			if (loading) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed || !b.awoken) continue;
				if (!go.active) b.StopAllCoroutines();
				if (b.enabled) Call(b, go.active ? "OnEnable" : "OnDisable", null, false);
			}
			if (go.active) Wake(go);
		}

		internal static void DestroyLater(Object obj, float at) { toDestroy.Add(new KeyValuePair<Object, float>(obj, at)); }

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.Children()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.destroyed = true;
				go.transform.SetParentKeepLocal(null);
				sceneObjects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); return; }
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken && c.gameObject.inScene)
			{
				if (b.enabled && c.gameObject.active) Call(b, "OnDisable", null, false);
				Call(b, "OnDestroy", null, false);
				b.StopAllCoroutines();
				b.CancelInvoke();
			}
			c.destroyed = true;
		}

		internal static IEnumerable<Object> Live(Type type)
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.destroyed || !go.active) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)) yield return c;
			}
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			return null;
		}

		internal static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			string key = type.FullName + ":" + name + ":" + hasArg;
			MethodInfo found;
			lock (methods)
			{
				if (methods.TryGetValue(key, out found)) return found;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name || m.GetParameters().Length > 1) continue;
						if (found == null || (m.GetParameters().Length == 1) == hasArg) found = m;
					}
				methods[key] = found;
			}
			return found;
		}

		/// <summary>Calls a message on a script, as Unity does: found by name, a thrown exception logged.</summary>
		internal static bool Call(Component target, string name, object arg, bool hasArg)
		{
			MethodInfo m = FindMethod(target.GetType(), name, hasArg);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { hasArg ? arg : null };
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return true;
		}

		/// <summary>A message to every script of the scene, as the network callbacks are sent.</summary>
		internal static void SendToAll(string name, object arg, bool hasArg)
		{
			foreach (MonoBehaviour b in Behaviours(false)) Call(b, name, arg, hasArg);
		}

		public static void LogException(Exception e)
		{
			Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		internal static float unscaledDelta;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor = 7, IPhonePlayer, Android = 11 }

	public enum ThreadPriority { Low, BelowNormal, Normal, High = 4 }

	public static class Application
	{
		/// <summary>Host settings.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string dataPath = "";
		public static bool runInBackground;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.BelowNormal;
		public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int levelCount { get { return PlayerLoop.sceneCount; } }
		public static bool isLoadingLevel { get { return PlayerLoop.isLoadingLevel; } }
		public static void LoadLevel(int index) { PlayerLoop.RequestLoad(index, index.ToString(), null); }
		public static void LoadLevel(string name) { PlayerLoop.RequestLoad(PlayerLoop.SceneIndex(name), name, null); }
		public static AsyncOperation LoadLevelAsync(int index) { return Async(index, index.ToString()); }
		public static AsyncOperation LoadLevelAsync(string name) { return Async(PlayerLoop.SceneIndex(name), name); }
		static AsyncOperation Async(int index, string name)
		{
			AsyncOperation op = new AsyncOperation();
			PlayerLoop.RequestLoad(index, name, op);
			return op;
		}
		/// <summary>
		/// Only writes a log line, unlike Unity, where Application.Quit closes the running player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal int requestedAt;
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1 : 0.9f * Mathf.Clamp01(Time.frameCount - requestedAt); } }
		public int priority;
	}

	public static class Debug
	{
		static readonly object gate = new object();
		public static void Log(object message)
		{
			lock (gate) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); Console.Out.Flush(); }
		}
		/// <summary>
		/// The context object is ignored, unlike Unity, where it links the message to that object
		/// in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		/// <summary>
		/// LogError and LogWarning print exactly like Log, unlike Unity, which tags them as errors
		/// and warnings.
		/// </summary>
		public static void LogError(object message) { Log(message); }
		public static void LogWarning(object message) { Log(message); }
		/// <summary>
		/// Does nothing, unlike Unity, where Debug.Break pauses the editor.
		/// </summary>
		public static void Break() { }
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the line in the scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	/// <summary>
	/// Width and height are fixed host fields, unlike Unity, where they are read-only and report
	/// the current screen size.
	/// </summary>
	public static class Screen
	{
		/// <summary>Host settings.</summary>
		public static int width = 480, height = 320;
	}
}
