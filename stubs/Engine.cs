// Stand-in for the Unity engine's static services (UnityEngine): Input, the immediate-mode GUI,
// Screen, Time, Debug, PlayerPrefs (in memory), Application and Resources. The host (Host.cs)
// feeds them. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool held;
		internal static bool wasHeld;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Touch[] touches = new Touch[0];

		// Pixels, y from the bottom.
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
	}

	public class GUISkin : Object
	{
	}

	public static class GUI
	{
		public static GUISkin skin;

		// True in the frame in which the left button goes down inside the rect (y from the top).
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Host.Draw("button", text, style, position);
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonDown(0) && position.Contains(new Vector3(m.x, Screen.height - m.y, 0));
		}

		public static void Label(Rect position, string text, GUIStyle style) { Host.Draw("label", text, style, position); }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static int sleepTimeout { get; set; }
	}

	public static class Time
	{
		public static float deltaTime { get { return Host.FrameTime; } }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }

		// Errors are kept, so that a test can fail on them.
		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
			Host.Errors.Add(message.ToString());
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { return prefs.TryGetValue(key, out object v) && v is float ? (float)v : 0f; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Application
	{
		// The host builds the named scene at the end of the frame.
		public static void LoadLevel(string name) { Host.pendingScene = name; }
		public static void Quit() { Host.QuitRequested = true; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// Resources/<path>.png gives a Texture2D, Resources/<path>.prefab a prefab described by the
		// file; any other path is missing art and gives the blank placeholder, about a tile.
		public static Object Load(string path)
		{
			if(loaded.TryGetValue(path, out Object asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if(File.Exists(file + ".png")) asset = new Texture2D(path);
			else if(File.Exists(file + ".prefab")) asset = LoadPrefab(path, File.ReadAllLines(file + ".prefab"));
			else asset = Placeholder(path);
			loaded[path] = asset;
			return asset;
		}

		// Outside the scene, named after the last part of its path.
		static GameObject Prefab(string path)
		{
			GameObject g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			Host.roots.Remove(g);
			g.inScene = false;
			return g;
		}

		static GameObject Placeholder(string path)
		{
			GameObject g = Prefab(path);
			g.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
			g.AddComponent<Renderer>().material = new Material(path);
			g.AddComponent<BoxCollider>();
			return g;
		}

		// One line per object: "name x y z Component...", '.' naming the root; '#' starts a comment.
		static GameObject LoadPrefab(string path, string[] lines)
		{
			GameObject root = Prefab(path);
			foreach(string line in lines)
			{
				string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if(f.Length < 4 || f[0].StartsWith("#")) continue;
				GameObject g = root;
				if(f[0] != ".")
				{
					g = Prefab(f[0]);
					g.transform.SetParentLocal(root.transform);
				}
				g.transform.localPosition = new Vector3(Parse(f[1]), Parse(f[2]), Parse(f[3]));
				foreach(string type in f.Skip(4)) g.AddComponent(FindType(type));
			}
			return root;
		}

		static float Parse(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static Type FindType(string name)
		{
			Type t = typeof(Object).Assembly.GetType("UnityEngine." + name)
				?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
			if(t == null) throw new InvalidDataException("Unknown component " + name);
			return t;
		}
	}
}
