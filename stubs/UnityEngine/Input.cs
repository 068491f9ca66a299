// Stand-in for the Unity engine, written for this project (not Unity's code): input that the host
// feeds (touches, keys, mouse, acceleration), the iPhone settings and the on-screen keyboard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		World0 = 160, World1, World2, World12 = 172,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		Menu = 319, Mouse0 = 323, Mouse1, Mouse2, JoystickButton0 = 330
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static float wheel;

		public static Vector3 mousePosition { get; private set; }
		/// <summary>Host settings.</summary>
		public static Vector3 acceleration = new Vector3(0, 0, -1);
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKey(string name) { return held.Contains(KeyByName(name)); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(string name) { return down.Contains(KeyByName(name)); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
		public static float GetAxis(string axis)
		{
			switch (axis)
			{
				// This gives raw values of -1, 0 or 1 from fixed keys, with no smoothing. Unity's
				// axes are set up in the project and are smoothed by default.
				case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
				case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0);
				case "Mouse ScrollWheel": return wheel;
				// An unknown axis gives 0 here, whereas Unity throws an ArgumentException.
				default: return 0;
			}
		}

		static KeyCode KeyByName(string name)
		{
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
				if (string.Equals(k.ToString(), name.Replace(" ", ""), StringComparison.OrdinalIgnoreCase)) return k;
			// An unknown key name gives None here, so the key reads as never pressed. Unity throws
			// an ArgumentException instead.
			return KeyCode.None;
		}

		/// <summary>Host: the touches of the coming frame.</summary>
		public static void SetTouches(params Touch[] frameTouches) { touches.Clear(); touches.AddRange(frameTouches); }
		/// <summary>Host: a key goes down (true) or up (false).</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
			// OnGUI sees the change as a key event.
			if (pressed ? down.Contains(key) : up.Contains(key)) GUI.pending.Enqueue(new Event { type = pressed ? EventType.KeyDown : EventType.KeyUp, keyCode = key });
		}
		/// <summary>Host: the mouse's position, buttons and wheel for the coming frame.</summary>
		public static void SetMouse(Vector3 position, int button, bool? pressed, float scroll)
		{
			mousePosition = position;
			wheel = scroll;
			// Unlike SetKey, this queues no GUI event, so OnGUI never sees mouse events here as it
			// does in Unity.
			if (pressed == true && !mouseHeld[button]) { mouseHeld[button] = mouseDown[button] = true; }
			if (pressed == false && mouseHeld[button]) { mouseHeld[button] = false; mouseUp[button] = true; }
		}

		internal static void EndFrame()
		{
			down.Clear(); up.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
			wheel = 0;
			for (int i = touches.Count - 1; i >= 0; i--)
			{
				Touch t = touches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { touches.RemoveAt(i); continue; }
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				touches[i] = t;
			}
		}
	}

	public enum iPhoneScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
	public enum iPhoneKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public static class iPhoneSettings
	{
		public static iPhoneScreenOrientation screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
		/// <summary>A stable id of this machine.</summary>
		public static string uniqueIdentifier
		{
			get
			{
				string id = "";
				foreach (string path in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
					if (System.IO.File.Exists(path)) { id = System.IO.File.ReadAllText(path).Trim(); break; }
				return id != "" ? id : Environment.MachineName;
			}
		}
	}

	/// <summary>The on-screen keyboard: it returns what the host types.</summary>
	public sealed class iPhoneKeyboard
	{
		static iPhoneKeyboard current;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		public string text;
		public bool done, active;

		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string placeholder)
		{
			return current = new iPhoneKeyboard { text = text, active = true };
		}

		/// <summary>Host: the user types text into the open keyboard and closes it.</summary>
		public static bool Type(string text)
		{
			if (current == null || !current.active) return false;
			current.text = text;
			current.done = true;
			current.active = false;
			return true;
		}
	}
}
