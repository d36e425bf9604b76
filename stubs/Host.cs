// The stand-in's own host API (not Unity's), for the example and the tests: register scene
// builders, load a scene, step frames, set the input and read what the GUI drew. It runs the
// scripts as Unity does: Awake when created, Start before the first Update, then Update and OnGUI
// once a frame; destroys and scene loads happen at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed record DrawnItem(string Kind, string Text, Rect Rect);

	public static class Host
	{
		public const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static string pendingScene;
		internal static bool Building;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();

		// Exceptions in callbacks and logged errors.
		public static readonly List<string> Errors = new List<string>();
		// The GUI labels and buttons of the last frame.
		public static readonly List<DrawnItem> Drawn = new List<DrawnItem>();
		public static string SceneName { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static IReadOnlyList<GameObject> Roots { get { return roots.ToList(); } }

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		// Destroys every scene object, builds the named scene, then wakes its scripts.
		public static void LoadScene(string name)
		{
			foreach(GameObject g in roots.ToList()) Kill(g);
			doomed.Clear();
			pendingScene = null;
			SceneName = name;
			Building = true;
			scenes[name]();
			Building = false;
			foreach(GameObject g in roots.ToList()) g.WakeTree();
		}

		public static void Step()
		{
			Time.time += FrameTime;
			List<MonoBehaviour> scripts = AllObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach(MonoBehaviour s in scripts)
			{
				if(!Live(s) || s.started) continue;
				s.started = true;
				s.Invoke("Start");
			}
			foreach(MonoBehaviour s in scripts) if(Live(s) && s.started) s.Invoke("Update");
			Drawn.Clear();
			foreach(MonoBehaviour s in scripts) if(Live(s) && s.started) s.Invoke("OnGUI");

			foreach(var d in doomed.Where(d => d.time <= Time.time).ToList())
			{
				doomed.Remove(d);
				Kill(d.obj);
			}
			if(pendingScene != null) LoadScene(pendingScene);
			Input.wasHeld = Input.held;
			Input.keys.Clear();
		}

		public static void Run(float seconds)
		{
			for(int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step();
		}

		// Pixels, y from the bottom, as Input.mousePosition.
		public static void SetMouse(Vector3 position, bool held)
		{
			Input.mouse = position;
			Input.held = held;
		}

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetTouches(params Vector2[] positions) { Input.touches = positions.Select(p => new Touch { position = p }).ToArray(); }
		// Down for the next frame.
		public static void PressKey(KeyCode key) { Input.keys.Add(key); }

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		// Input, errors and the screen as at start.
		public static void Reset()
		{
			SetMouse(Vector3.zero, false);
			Input.wasHeld = false;
			Input.axes.Clear();
			Input.keys.Clear();
			SetTouches();
			SetScreen(1280, 720);
			Errors.Clear();
			QuitRequested = false;
		}

		internal static IEnumerable<GameObject> AllObjects()
		{
			Stack<Transform> stack = new Stack<Transform>(roots.Select(g => g.transform).Reverse());
			while(stack.Count > 0)
			{
				Transform t = stack.Pop();
				yield return t.gameObject;
				for(int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
		}

		static bool Live(MonoBehaviour s) { return s.awake && s.enabled && !s.destroyed && s.gameObject.activeInHierarchy; }

		// An exception in a script is logged and kept, and the frame goes on.
		internal static void Call(MonoBehaviour script, MethodInfo method, object[] args)
		{
			try
			{
				method.Invoke(script, args);
			}
			catch(TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal static void Draw(string kind, string text, GUIStyle style, Rect rect)
		{
			if(string.IsNullOrEmpty(text) && style != null && style.normal.background != null) text = style.normal.background.name;
			Drawn.Add(new DrawnItem(kind, text, rect));
		}

		internal static void ScheduleDestroy(Object obj, float delay) { doomed.Add((obj, Time.time + delay)); }

		static void Kill(Object obj)
		{
			if(obj is GameObject g)
			{
				if(g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				roots.Remove(g);
			}
			else if(obj is Component c)
			{
				c.gameObject.components.Remove(c);
			}
			obj.MarkDestroyed();
		}
	}
}
