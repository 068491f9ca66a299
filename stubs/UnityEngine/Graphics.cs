// Stand-in for the Unity engine, written for this project (not Unity's code): rendering, GUI and
// audio. Nothing is drawn and no sound plays: these keep the values set on them. Texture2D.LoadImage
// reads a PNG's header for its size and refuses data that is no image.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
		public TextureWrapMode wrapMode;
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public enum FilterMode { Point, Bilinear, Trilinear }

	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32 }

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>Takes the size from a PNG's header; data that is no PNG is refused.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only PNG is read here, and only for its size. Unity's LoadImage also takes JPG and
			// loads the pixels.
			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24) return false;
			for (int i = 0; i < signature.Length; i++) if (data[i] != signature[i]) return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
		public void Apply() { }
	}

	public sealed class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public Material() { }
		public Material(Material source) { if ((object)source != null) { mainTexture = source.mainTexture; color = source.color; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; name = source.name; } }
		public Shader shader;
		/// <summary>
		/// The property name is ignored here, so all properties share one offset and one scale,
		/// unlike Unity.
		/// </summary>
		public void SetTextureOffset(string property, Vector2 offset) { mainTextureOffset = offset; }
		public void SetTextureScale(string property, Vector2 scale) { mainTextureScale = scale; }
		public Vector2 GetTextureOffset(string property) { return mainTextureOffset; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
		/// <summary>
		/// This gives zero normals here, whereas Unity computes them from the triangles.
		/// </summary>
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
		public void RecalculateBounds() { }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh, sharedMesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] own = { new Material() };
		/// <summary>
		/// Here material and sharedMaterial are one object. In Unity, reading material gives this
		/// renderer its own copy, so edits made through it don't reach other renderers.
		/// </summary>
		public Material material { get { return own[0]; } set { own[0] = value; } }
		public Material sharedMaterial { get { return own[0]; } set { own[0] = value; } }
		/// <summary>A copy of the array of the renderer's own materials, as Unity gives it.</summary>
		public Material[] materials { get { return (Material[])own.Clone(); } set { own = (Material[])value.Clone(); } }
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, whereas Unity gives null for a shader it can't find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class GUIElement : Behaviour
	{
		internal Rect pixelRect;

		/// <summary>Whether a screen point falls in the element's rectangle: its position in viewport units,
		/// its scale as a share of the screen, plus its pixel rectangle.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			Rect r = new Rect(p.x * Screen.width - s.x * Screen.width / 2 + pixelRect.x, p.y * Screen.height - s.y * Screen.height / 2 + pixelRect.y,
				s.x * Screen.width + pixelRect.width, s.y * Screen.height + pixelRect.height);
			return enabled && gameObject.active && r.Contains(screenPosition);
		}
		public bool HitTest(Vector3 screenPosition, Camera camera) { return HitTest(screenPosition); }
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset { get { return pixelRect; } set { pixelRect = value; } }
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public sealed class GUIText : GUIElement
	{
		public string text = "";
		public Material material = new Material();
		public Vector2 pixelOffset;
		public int fontSize;
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 100, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor;
		public Rect rect = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		public static Camera main { get { foreach (Object o in PlayerLoop.Live(typeof(Camera))) if (((Camera)o).tag == "MainCamera") return (Camera)o; return null; } }
		public static Camera[] allCameras { get { return Array.ConvertAll(Object.FindObjectsOfType(typeof(Camera)), o => (Camera)o); } }

		float Aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>A ray from the camera through a screen point (orthographic or perspective).</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
			if (orthographic)
			{
				Vector3 origin = transform.position + transform.right * (nx * orthographicSize * Aspect) + transform.up * (ny * orthographicSize);
				return new Ray(origin, transform.forward);
			}
			float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 dir = transform.forward + transform.right * (nx * h * Aspect) + transform.up * (ny * h);
			return new Ray(transform.position, dir);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Ray r = ScreenPointToRay(p);
			// Here p.z is a distance along the ray. Unity takes it as depth along the camera's
			// forward axis, so points away from the centre of the screen end up in different
			// places.
			return orthographic ? r.origin + r.direction * p.z : r.GetPoint(p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 local = transform.InverseTransformPoint(w);
			if (orthographic)
				return new Vector3((local.x / (orthographicSize * Aspect) + 1) / 2 * Screen.width, (local.y / orthographicSize + 1) / 2 * Screen.height, local.z);
			float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2), z = Mathf.Max(local.z, 1e-5f);
			return new Vector3((local.x / (z * h * Aspect) + 1) / 2 * Screen.width, (local.y / (z * h) + 1) / 2 * Screen.height, local.z);
		}
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }

	public sealed class AnimationClip : Object { }

	/// <summary>Keeps its clips and what was played; nothing moves.</summary>
	public sealed class Animation : Behaviour
	{
		readonly System.Collections.Generic.Dictionary<string, AnimationClip> clips = new System.Collections.Generic.Dictionary<string, AnimationClip>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public string playing;
		public void AddClip(AnimationClip c, string name) { clips[name] = c; }
		public bool Play(string name) { if (!clips.ContainsKey(name)) return false; playing = name; return true; }
		public bool Play() { playing = clip != null ? clip.name : null; return clip != null; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public sealed class AudioClip : Object
	{
		public float length;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, playOnAwake = true, mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Here isPlaying stays true until Stop or Pause, since no time passes. In Unity it turns
		/// false when a clip that doesn't loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public sealed class TextAsset : Object
	{
		public string text = "";
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}

	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, Ignore = 11, Used }

	public sealed class Event
	{
		public EventType type;
		public KeyCode keyCode;
		public char character;
		public Vector2 mousePosition;
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag; } }
		public static Event current { get; internal set; }
		public void Use() { type = EventType.Used; }
	}

	public static class GUI
	{
		public static Color color = Color.white;
		internal static readonly Queue<Event> pending = new Queue<Event>();

		/// <summary>Runs OnGUI once for each queued input event, then once to repaint.</summary>
		internal static void Frame(Action onGui)
		{
			while (pending.Count > 0) { Event.current = pending.Dequeue(); onGui(); }
			Event.current = new Event { type = EventType.Repaint };
			onGui();
			Event.current = null;
		}
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text) { }
		/// <summary>
		/// This always returns false here, so no button is ever pressed. Unity returns true on the
		/// click.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
