// The start: builds the scenes, runs the frame loop, feeds the typed input and prints what the
// screen shows. Coordinates are screen pixels from the top left.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Directory.SetCurrentDirectory(AppContext.BaseDirectory);
		Scenes.Register();
		Host.LoadScene("Menu");
		// One frame runs Start, Update and OnGUI, so Host.Drawn already holds the menu's GUI
		// before the first command is read.
		Host.Step();
		string line;
		// The loop ends at the end of input, on "quit", or after a script called Application.Quit
		// during a frame, which sets Host.QuitRequested.
		while(!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			List<string> args = Split(line);
			if(args.Count == 0) continue;
			if(args[0] == "quit") break;
			try
			{
				Run(args);
			}
			catch(Exception e) when(e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				// Missing words (the list indexer throws ArgumentOutOfRangeException, an
				// ArgumentException), bad numbers and unknown key names are reported here, and the
				// loop goes on; any other exception ends the program.
				Console.WriteLine("? " + line + " (" + e.Message + ")");
			}
		}
		if(Host.QuitRequested) Console.WriteLine("Application.Quit");
	}

	static void Run(List<string> a)
	{
		switch(a[0])
		{
			case "click":
				// Two frames: the first sees the button go down, and the second, at the same
				// point, sees it come up, so GetMouseButtonDown and GetMouseButtonUp each turn
				// true once.
				Mouse(a, true);
				Mouse(a, false);
				break;
			case "down":
				Mouse(a, true);
				break;
			case "up":
				// The button is released where the mouse last was.
				Host.SetMouse(Input.mousePosition, false);
				Host.Step();
				break;
			case "axis":
				// The axis keeps this value until it is set again, and no frame is run.
				Host.SetAxis(a[1], Number(a[2]));
				break;
			case "touch":
				// Exactly two points are set; fewer than four coordinates clear the touches.
				Host.SetTouches(a.Count < 5 ? new Vector2[0] : new[] { ScreenPoint(a[1], a[2]), ScreenPoint(a[3], a[4]) });
				break;
			case "key":
				// Enum.Parse is case-sensitive. The key counts as down only in the next frame,
				// because Step clears the keys at its end.
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1]));
				Host.Step();
				break;
			case "wait":
				// The seconds are rounded to whole frames: at 60 frames a second, "wait 0.5" runs
				// 30 frames.
				Host.Run(Number(a[1]));
				break;
			case "send":
				Send(a);
				break;
			case "look":
				Look();
				break;
			case "show":
				Show(a[1]);
				break;
			default:
				throw new FormatException("unknown command");
		}
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Commands give y from the top, while Input counts from the bottom: on a 720-pixel screen, y
	/// 100 becomes 620.
	/// </summary>
	static Vector2 ScreenPoint(string x, string y) { return new Vector2(Number(x), Screen.height - Number(y)); }

	static void Mouse(List<string> a, bool held)
	{
		Host.SetMouse(ScreenPoint(a[1], a[2]), held);
		Host.Step();
	}

	// GameObject.Find(OBJECT).SendMessage(METHOD, ARG), ARG converted to the parameter's type.
	static void Send(List<string> a)
	{
		GameObject g = GameObject.Find(a[1]);
		if(g == null)
		{
			Console.WriteLine("no active object " + a[1]);
			return;
		}
		object value = null;
		if(a.Count > 3)
		{
			// The first script on the object with a one-parameter method of that name decides the
			// type, so "3" reaches an int parameter as 3; with no such method, the text goes as it
			// is.
			ParameterInfo p = g.GetComponents<MonoBehaviour>()
				.Select(s => s.GetType().GetMethod(a[2], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(m => m != null && m.GetParameters().Length == 1)
				.Select(m => m.GetParameters()[0]).FirstOrDefault();
			value = p == null ? a[3] : Convert.ChangeType(a[3], p.ParameterType, CultureInfo.InvariantCulture);
		}
		// With fewer than four words, the value is null.
		g.SendMessage(a[2], value);
		Host.Step();
	}

	static void Look()
	{
		int h = Screen.height;
		Console.WriteLine("scene " + Host.SceneName);
		// Items drawn by OnGUI in the last frame, with y from the top.
		foreach(DrawnItem d in Host.Drawn)
			Console.WriteLine("{0} \"{1}\" ({2:F0}, {3:F0}, {4:F0}, {5:F0})", d.Kind, d.Text, d.Rect.x, d.Rect.y, d.Rect.width, d.Rect.height);
		foreach(Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
			Console.WriteLine("text {0} \"{1}\"", t.name, t.text);
		foreach(TextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			Console.WriteLine("textmesh {0} \"{1}\"", t.name, t.text.TrimEnd('\n'));
		foreach(Camera cam in Camera.allCameras)
		{
			Console.WriteLine("camera " + cam.name);
			Rect r = cam.rect;
			foreach(Renderer ren in UnityEngine.Object.FindObjectsOfType(typeof(Renderer)))
			{
				Vector3 p = cam.WorldToScreenPoint(ren.transform.position);
				// A renderer is listed only if its position is in front of the near plane and
				// inside the camera's part of the screen; p.y counts from the bottom, so h - p.y
				// prints it from the top.
				if(p.z <= cam.nearClipPlane || p.x < r.x * Screen.width || p.x > (r.x + r.width) * Screen.width
					|| p.y < r.y * h || p.y > (r.y + r.height) * h) continue;
				Console.WriteLine("  {0} {1} ({2:F0}, {3:F0})", ren.name, ren.material.name, p.x, h - p.y);
			}
		}
	}

	// Inactive objects too: a path from a root, or a name anywhere.
	static void Show(string name)
	{
		Transform t = null;
		foreach(GameObject root in Host.Roots)
		{
			// A name that begins with a root's name and '/' is looked up as a path under that
			// root; otherwise the whole tree is searched. The first root that gives a match wins.
			t = name.StartsWith(root.name + "/") ? root.transform.Find(name.Substring(root.name.Length + 1)) : Search(root.transform, name);
			if(t != null) break;
		}
		if(t == null)
		{
			Console.WriteLine("no object " + name);
			return;
		}
		Console.WriteLine("{0} position {1} eulerAngles {2} localScale {3} active {4}", name, t.position, t.eulerAngles, t.localScale, t.gameObject.activeSelf);
	}

	static Transform Search(Transform t, string name)
	{
		// Depth first: the object itself, then each child's subtree in order.
		if(t.name == name) return t;
		for(int i = 0; i < t.childCount; i++)
		{
			Transform found = Search(t.GetChild(i), name);
			if(found != null) return found;
		}
		return null;
	}

	// Words split at spaces; a name with spaces goes in double quotes.
	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		// The pieces at odd indexes lay between quotes and get a leading quote, so they stay
		// whole: key "a b" c gives key, a b and c. After an unmatched quote, the rest of the line
		// counts as quoted.
		foreach(string part in line.Trim().Split('"').Select((s, i) => i % 2 == 1 ? "\"" + s : s))
		{
			if(part.StartsWith("\"")) words.Add(part.Substring(1));
			else words.AddRange(part.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
		}
		return words;
	}
}
