// The start of the program: does the Unity player's part for the game's scripts. It registers the
// scenes (Scenes.cs), runs the loop at a fixed step and reads commands, one a line, from standard
// input or from the file named as its argument. Every Debug.Log and print line goes to standard output.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
	public const float Step = 0.02f;
	/// <summary>Setting: run the frames as fast as they go instead of in real time.</summary>
	public static bool fast;

	public static int Main(string[] args)
	{
		string script = null;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i], true); break;
				case "--screen":
					string[] size = args[++i].Split('x');
					Screen.width = int.Parse(size[0]);
					Screen.height = int.Parse(size[1]);
					break;
				case "--data": Application.dataPath = Path.GetFullPath(args[++i]); break;
				case "--broadcast": Scenes.broadcastAddress = args[++i]; break;
				case "--fast": fast = true; break;
				default: script = args[i]; break;
			}
		}
		Start();
		BlockingCollection<string> lines = new BlockingCollection<string>();
		TextReader input = script != null ? new StreamReader(script) : Console.In;
		new Thread(() => { string l; while ((l = input.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		while (!lines.IsCompleted)
		{
			string line;
			if (lines.TryTake(out line)) { if (!Execute(line)) break; }
			else Frame();
		}
		PlayerLoop.Quit();
		Environment.Exit(0);
		return 0;
	}

	/// <summary>Registers the scenes and loads the first, as the player does at its start.</summary>
	public static void Start()
	{
		if (Application.dataPath == "") Application.dataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "game.apk");
		Scenes.Register();
		PlayerLoop.Start();
	}

	static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
	static double nextFrame;

	public static void Frame()
	{
		PlayerLoop.Frame(Step);
		if (fast) return;
		nextFrame = Math.Max(nextFrame + Step, clock.Elapsed.TotalSeconds - Step);
		int sleep = (int)((nextFrame - clock.Elapsed.TotalSeconds) * 1000);
		if (sleep > 0) Thread.Sleep(sleep);
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds / Step); i++) Frame();
	}

	static Touch TouchAt(float x, float y, TouchPhase phase, Vector2 delta)
	{
		return new Touch { fingerId = 0, position = new Vector2(x, y), deltaPosition = delta, deltaTime = Step, tapCount = 1, phase = phase };
	}

	/// <summary>Carries out one command; false for quit. A bad command gets a one-line error.</summary>
	public static bool Execute(string line)
	{
		string[] words = Split(line);
		if (words.Length == 0) return true;
		try
		{
			switch (words[0])
			{
				case "quit": return false;
				case "wait": Wait(Number(words[1])); break;
				case "tap": Drag(Number(words[1]), Number(words[2]), Number(words[1]), Number(words[2])); break;
				case "drag": Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]), words.Length > 5 && words[5] == "hold"); break;
				case "wheel": Input.SetMouse(Input.mousePosition, 0, null, Number(words[1])); Frame(); break;
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
					Input.SetKey(key, true);
					if (words.Length > 2) Wait(Number(words[2])); else Frame();
					Input.SetKey(key, false);
					Frame();
					break;
				case "type":
					if (!iPhoneKeyboard.Type(line.Substring(line.IndexOf("type") + 4).Trim())) Console.WriteLine("error: no keyboard is open");
					Frame();
					break;
				case "call": Print(Call(words[1], words.Skip(2).ToArray())); break;
				case "add":
					Type type = FindType(words[2]);
					if (type == null) throw new ArgumentException("no component " + words[2]);
					Find(words[1]).AddComponent(type);
					break;
				case "set": case "get":
					GameObject go = Find(words[1]);
					string[] member = words[2].Split('.');
					object c = member[0] == "GameObject" ? go : (object)go.GetComponent(FindType(member[0]) ?? typeof(void));
					if (c == null) throw new ArgumentException(words[1] + " has no " + member[0]);
					if (words[0] == "get") Print(Member(c, member.Skip(1)));
					else
					{
						MemberInfo m = Field(c, member[1]);
						Type t = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
						object value = Convert(string.Join(" ", words.Skip(3)), t);
						if (m is FieldInfo) ((FieldInfo)m).SetValue(c, value); else ((PropertyInfo)m).SetValue(c, value, null);
					}
					break;
				case "list":
					foreach (GameObject o in PlayerLoop.Objects().Where(o => o.transform.parent == null)) List(o.transform, "");
					break;
				default: throw new ArgumentException("unknown command " + words[0]);
			}
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException) e = e.InnerException;
			Console.WriteLine("error: " + e.Message);
		}
		return true;
	}

	/// <summary>Where a `drag ... hold` left its finger down, until the next tap or drag lifts it.</summary>
	static Vector2? held;

	/// <summary>A finger down at the first point, moved to the second over a few frames, and up (or held there).</summary>
	static void Drag(float x1, float y1, float x2, float y2, bool hold = false)
	{
		if (held != null)
		{
			Input.SetTouches(TouchAt(held.Value.x, held.Value.y, TouchPhase.Ended, Vector2.zero));
			Input.SetMouse(held.Value, 0, false, 0);
			held = null;
			Frame();
		}
		Input.SetTouches(TouchAt(x1, y1, TouchPhase.Began, Vector2.zero));
		Input.SetMouse(new Vector3(x1, y1), 0, true, 0);
		Frame();
		int steps = x1 == x2 && y1 == y2 ? 0 : 5;
		for (int i = 1; i <= steps; i++)
		{
			Vector2 from = Vector2.Lerp(new Vector2(x1, y1), new Vector2(x2, y2), (i - 1) / (float)steps);
			Vector2 to = Vector2.Lerp(new Vector2(x1, y1), new Vector2(x2, y2), i / (float)steps);
			Input.SetTouches(TouchAt(to.x, to.y, TouchPhase.Moved, to - from));
			Input.SetMouse(to, 0, null, 0);
			Frame();
		}
		if (hold) { held = new Vector2(x2, y2); return; }
		Input.SetTouches(TouchAt(x2, y2, TouchPhase.Ended, Vector2.zero));
		Input.SetMouse(new Vector3(x2, y2), 0, false, 0);
		Frame();
	}

	static void List(Transform t, string indent)
	{
		GameObject go = t.gameObject;
		Console.WriteLine(indent + go.name + (go.active ? "" : " (inactive)") + (go.tag != "Untagged" ? " [" + go.tag + "]" : "") + ": "
			+ string.Join(", ", go.GetComponents(typeof(Component)).Select(c => c.GetType().Name)));
		foreach (Transform child in t) List(child, indent + "  ");
	}

	/// <summary>A public static call, as other code makes it: Type.Method with converted arguments.</summary>
	public static object Call(string target, string[] args)
	{
		int dot = target.LastIndexOf('.');
		Type type = FindType(target.Substring(0, dot));
		if (type == null) throw new ArgumentException("no type " + target.Substring(0, dot));
		MethodInfo method = type.GetMethods(BindingFlags.Static | BindingFlags.Public)
			.FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == args.Length);
		// A public static field: read, or set and read back (the host's settings, as Input.acceleration).
		FieldInfo field = type.GetField(target.Substring(dot + 1), BindingFlags.Static | BindingFlags.Public);
		if (method == null && field != null && args.Length < 2)
		{
			if (args.Length == 1) field.SetValue(null, Convert(args[0], field.FieldType));
			return field.GetValue(null);
		}
		if (method == null) throw new ArgumentException("no static " + target + " with " + args.Length + " arguments");
		ParameterInfo[] ps = method.GetParameters();
		return method.Invoke(null, ps.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
	}

	static object Convert(string text, Type type)
	{
		if (type == typeof(string)) return text;
		if (type.IsEnum) return Enum.Parse(type, text, true);
		if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Rect))
		{
			float[] v = text.Split(',').Select(Number).ToArray();
			if (type == typeof(Rect)) return new Rect(v[0], v[1], v[2], v[3]);
			if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
			return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
		}
		if (type == typeof(Color)) { float[] c = text.Split(',').Select(Number).ToArray(); return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1); }
		if (type.IsArray)
		{
			// Items by commas, or by semicolons when an item is a list too (MenuContainer's rows); an empty item is null.
			Type item = type.GetElementType();
			string[] items = text.Split(item.IsArray || Only(item) != null ? ';' : ',');
			Array array = Array.CreateInstance(item, text.Length == 0 ? 0 : items.Length);
			for (int i = 0; i < array.Length; i++) if (items[i].Length > 0) array.SetValue(Convert(items[i], item), i);
			return array;
		}
		// An inspector class of one field (MenuContainer's Row) is given as that field.
		FieldInfo only = Only(type);
		if (only != null) { object value = Activator.CreateInstance(type); only.SetValue(value, Convert(text, only.FieldType)); return value; }
		// A material: the one of the named object's renderer.
		if (type == typeof(Material)) return Find(text).renderer.sharedMaterial;
		if (type == typeof(GameObject)) return Find(text);
		if (typeof(Component).IsAssignableFrom(type)) return Find(text).GetComponent(type);
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static FieldInfo Only(Type type)
	{
		FieldInfo[] fields = type.IsClass && type.IsSerializable && type != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(type) ? type.GetFields() : new FieldInfo[0];
		return fields.Length == 1 ? fields[0] : null;
	}

	/// <summary>The value of a path of fields or properties under value (get OBJECT Component.field.field...).</summary>
	static object Member(object value, IEnumerable names)
	{
		foreach (string name in names)
		{
			MemberInfo m = Field(value, name);
			value = m is FieldInfo ? ((FieldInfo)m).GetValue(value) : ((PropertyInfo)m).GetValue(value, null);
		}
		return value;
	}

	/// <summary>The field or property of that name, public or not.</summary>
	static MemberInfo Field(object value, string name)
	{
		MemberInfo m = value.GetType().GetMember(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x is FieldInfo || x is PropertyInfo);
		if (m == null) throw new ArgumentException(value.GetType().Name + " has no " + name);
		return m;
	}

	static void Print(object value)
	{
		if (value is IEnumerable && !(value is string) && !(value is Transform))
			foreach (object item in (IEnumerable)value) Console.WriteLine(Text(item));
		else Console.WriteLine(Text(value));
	}
	static string Text(object value) { return value == null ? "null" : System.Convert.ToString(value, CultureInfo.InvariantCulture); }

	static GameObject Find(string name)
	{
		GameObject go = PlayerLoop.Objects().FirstOrDefault(o => o.name == name);
		if (go == null) throw new ArgumentException("no object " + name);
		return go;
	}

	static Type FindType(string name)
	{
		foreach (Assembly a in new[] { typeof(GameManager).Assembly, typeof(GameObject).Assembly })
		{
			Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
			if (t != null) return t;
		}
		return null;
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static string[] Split(string line)
	{
		return System.Text.RegularExpressions.Regex.Matches(line.Trim(), "\"[^\"]*\"|\\S+").Cast<System.Text.RegularExpressions.Match>()
			.Select(m => m.Value.Trim('"')).ToArray();
	}
}
