using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene and input are one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the example does: its scene builders, the scripts' own calls, and frames and
// input through the stand-in's host.
static class Game
{
	static Game()
	{
		Directory.SetCurrentDirectory(AppContext.BaseDirectory);
		Scenes.Register();
	}

	// No input, errors or saved settings.
	public static void Fresh()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
	}

	// The scene and its first frame.
	public static void Load(string scene)
	{
		Host.LoadScene(scene);
		Host.Step();
	}

	// The play screen of a page and level, past its intro, as the level select opens it.
	public static void Play(int page, int level)
	{
		MenuScript.SelPage = page;
		MenuScript.BoxStyle = page;
		MenuScript.SelLevel = level;
		MenuScript.SelStyle = 0;
		Load("MainGame");
		Host.Run(3f);
	}

	// The level select on a page and level, once its preview is built.
	public static void Select(int page, int level)
	{
		MenuScript.SelPage = page;
		MenuScript.SelLevel = level;
		Load("LevelType2");
		Host.Run(0.2f);
	}

	// A level of page 0 played with another layout.
	public static void PlayLayout(string layout, int level = 0)
	{
		string[] table = level < 20 ? LevelMapTableOne.TabDef : LevelMapTableTwo.TabDef;
		string kept = table[level % 20];
		table[level % 20] = layout;
		try
		{
			Play(0, level);
		}
		finally
		{
			table[level % 20] = kept;
		}
	}

	public static void Click(Vector3 screen)
	{
		Host.SetMouse(screen, true);
		Host.Step();
		Host.SetMouse(screen, false);
		Host.Step();
	}

	public static void Click(GameObject g, Camera cam) { Click(cam.WorldToScreenPoint(g.transform.position)); }
	public static void Click(GameObject tile) { Click(tile, Camera.main); }

	// The GUI button drawn in the last frame with that text or texture.
	public static void ClickGui(string text)
	{
		Rect r = Host.Drawn.First(d => d.Text == text).Rect;
		Click(new Vector3(r.x + r.width / 2, Screen.height - r.y - r.height / 2));
	}

	public static void Send(string obj, string method, object arg = null)
	{
		GameObject.Find(obj).SendMessage(method, arg);
		Host.Step();
	}

	public static void Press(KeyCode key)
	{
		Host.PressKey(key);
		Host.Step();
	}

	public static void NoErrors() { Assert.Empty(Host.Errors); }

	// Inactive objects too: a path from a root.
	public static GameObject Object(string path)
	{
		string[] parts = path.Split(new[] { '/' }, 2);
		return Host.Roots.First(r => r.name == parts[0]).transform.Find(parts[1]).gameObject;
	}

	public static string Message() { return GameObject.Find("UiPanel/Message").GetComponent<Text>().text; }

	public static List<GameObject> Shown(string prefix)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Renderer)).Select(r => ((Renderer)r).gameObject).Where(g => g.name.StartsWith(prefix)).ToList();
	}

	// The play screen's tiles, named "MJ:index:x:y:layer".
	public static List<GameObject> Tiles() { return Shown("MJ:"); }
	public static int[] Cell(GameObject tile) { return tile.name.Split(':').Skip(2).Select(int.Parse).ToArray(); }
	public static GameObject At(int x, int y, int layer) { return Tiles().Single(t => Cell(t).SequenceEqual(new[] { x, y, layer })); }
	public static string Face(GameObject g) { return g.GetComponent<Renderer>().material.name; }

	// On a board of one layer: a tile with an open side.
	public static bool Free(GameObject tile)
	{
		int[] c = Cell(tile);
		List<int[]> cells = Tiles().Select(Cell).ToList();
		return !cells.Any(o => o[1] == c[1] && o[2] == c[2] && o[0] == c[0] - 1) || !cells.Any(o => o[1] == c[1] && o[2] == c[2] && o[0] == c[0] + 1);
	}

	public static GameObject[] FreePair()
	{
		return Tiles().Where(Free).GroupBy(Face).Where(g => g.Count() > 1).Select(g => g.Take(2).ToArray()).FirstOrDefault();
	}

	public static void RemovePair(GameObject[] pair)
	{
		Click(pair[0]);
		Host.Run(0.3f);
		Click(pair[1]);
		Host.Run(0.7f);
	}

	// Clicks free pairs of a one-layer board until it is clear.
	public static void Solve()
	{
		for(int i = 0; i < 100 && MakeCube.CardAmount > 0; i++)
		{
			GameObject[] pair = FreePair();
			if(pair == null) Host.Run(2f);
			else RemovePair(pair);
		}
		Host.Run(1f);
	}

	// The tiles of a layout in MakeCube's grammar.
	public static int Count(string layout) { return layout.TakeWhile(c => c != 'z').Count(c => c == '#' || c == '@'); }
}
