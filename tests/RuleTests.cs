/*
 * xUnit facts that drive the game through the Game helper and a Host that advances simulated
 * seconds, then check static script fields, PlayerPrefs entries, drawn GUI and the active scene.
 * Layouts are strings whose layers are split by '/' and whose rows are split by '-'. Each scenario
 * calls Game.Fresh() or Game.Play() before acting and ends with Game.NoErrors(). Timing matters:
 * most checks come only after Host.Run has given the game enough seconds to finish moves, dialogs
 * or cooldowns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

// The rules, branches and limits that the features rest on.
public class RuleTests
{
	// Two free tiles, one pair.
	const string OnePair = "#.#-/z";

	/// <summary>
	/// Each level is loaded and must hold exactly as many tiles as its layout string has '#' and
	/// '@' cells. The count must be even and at least one free pair must exist. SelStyle alternates
	/// 0 and 1 with the level's parity.
	/// </summary>
	[Fact]
	public void EveryLevelOfEveryPageLoadsWithAnEvenCountOfItsTiles()
	{
		string[][] pages = {
			LevelMapTableOne.TabDef.Concat(LevelMapTableTwo.TabDef).ToArray(),
			LevelTableC10.TabDef.Concat(LevelTableC11.TabDef).ToArray(),
			LevelTableC20.TabDef.Concat(LevelTableC21.TabDef).ToArray()
		};
		// All pages together must hold 120 distinct layout strings, so no layout is reused
		// anywhere.
		Assert.Equal(120, pages.SelectMany(p => p).Distinct().Count());
		for(int page = 0; page < 3; page++)
		{
			Assert.Equal(MenuScript.DefMaxLevel[page], pages[page].Length);
			for(int level = 0; level < pages[page].Length; level++)
			{
				Game.Fresh();
				MenuScript.SelPage = page;
				MenuScript.SelLevel = level;
				MenuScript.SelStyle = level % 2;
				Game.Load("MainGame");
				Host.Run(0.4f);
				Assert.Equal(Game.Count(pages[page][level]), MakeCube.CardAmount);
				Assert.Equal(0, MakeCube.CardAmount % 2);
				// The lower bound is the previous level's tile count, so counts never drop from
				// one level to the next and never exceed 136; for example, 72 tiles on one level
				// allows 72 to 136 on the next.
				Assert.InRange(MakeCube.CardAmount, level == 0 ? 2 : Game.Count(pages[page][level - 1]), 136);
				Assert.True(MakeCube.enPairAmount > 0);
				Game.NoErrors();

				// No tile stands over an empty cell: a '#' has a tile below it, an '@' (half a column
				// to the left) tiles at its column and the one before.
				string[][] layers = pages[page][level].Split('/').Select(l => l.Split('-')).ToArray();
				// Layer 0 rests on the table and is skipped. For an '@' at x, cells x and x-1
				// below must both be tiles; an '@' in column 0 fails because Tile rejects x = -1.
				for(int z = 1; z < layers.Length; z++)
					for(int y = 0; y < layers[z].Length; y++)
						for(int x = 0; x < layers[z][y].Length; x++)
							if(Tile(layers[z], x, y))
								Assert.True(Tile(layers[z - 1], x, y) && (layers[z][y][x] == '#' || Tile(layers[z - 1], x - 1, y)), $"page {page} level {level}: ({x},{y},{z})");
			}
		}
	}

	/// <summary>
	/// A cell beyond a row's end or below the last row counts as empty, so a short row underneath
	/// fails the support check.
	/// </summary>
	static bool Tile(string[] rows, int x, int y) { return y < rows.Length && x >= 0 && x < rows[y].Length && (rows[y][x] == '#' || rows[y][x] == '@'); }

	/// <summary>
	/// Waits the given seconds before removing the only pair, then allows 1 s for the finish to be
	/// recorded.
	/// </summary>
	static void Finish(float seconds)
	{
		Game.PlayLayout(OnePair);
		Host.Run(seconds);
		Game.RemovePair(Game.Tiles().ToArray());
		Host.Run(1f);
	}

	/// <summary>
	/// A 0 s finish records neither a time nor a play. The 10 s play stores between 10 and 13,
	/// allowing for load time. The slower 20 s play keeps that best but raises the count to 2, and
	/// the 6 s play replaces it and raises the count to 3.
	/// </summary>
	[Fact]
	public void RecordKeepsTheFastestTimeOfFiveSecondsOrMoreAndCountsThePlays()
	{
		Game.Fresh();
		Finish(0f);
		Assert.Equal(0f, PlayerPrefs.GetFloat("RecordTimeC0_0"));
		Assert.Equal(0, PlayerPrefs.GetInt("RecordCountC0_0"));
		Finish(10f);
		float best = PlayerPrefs.GetFloat("RecordTimeC0_0");
		Assert.InRange(best, 10f, 13f);
		Finish(20f);
		Assert.Equal(best, PlayerPrefs.GetFloat("RecordTimeC0_0"));
		Assert.Equal(2, PlayerPrefs.GetInt("RecordCountC0_0"));
		Finish(6f);
		Assert.InRange(PlayerPrefs.GetFloat("RecordTimeC0_0"), 6f, best - 1f);
		Assert.Equal(3, PlayerPrefs.GetInt("RecordCountC0_0"));
		Game.NoErrors();
	}

	[Fact]
	public void CompletionDialogReplaysGoesOnAndLeavesAfterTheLastLevel()
	{
		Game.Fresh();
		// Each tuple holds the start level, the dialog button, the expected scene and the expected
		// SelLevel. Level 39 is the last one on the page, so done_next there leaves for LevelType2
		// with SelLevel back at 0.
		foreach(var (level, button, scene, next) in new[] { (0, "done_again", "MainGame", 0), (0, "done_next", "MainGame", 1), (39, "done_next", "LevelType2", 0) })
		{
			Game.PlayLayout(OnePair, level);
			Game.RemovePair(Game.Tiles().ToArray());
			Host.Run(1f);
			Game.Click(GameObject.Find(button), GameObject.Find("Menu1Camera").GetComponent<Camera>());
			Assert.Equal(scene, Host.SceneName);
			Assert.Equal(next, MenuScript.SelLevel);
		}
		Game.NoErrors();
	}

	// Whether the tile gets the mask when it is sent to MakeCube, as PlayScript sends a clicked tile.
	static bool Selects(GameObject tile)
	{
		// A tile counts as selected only if MJMask0 exists and has moved onto that tile's
		// position.
		Game.Send("Scripts", "SeledObject", tile.name);
		GameObject mask = GameObject.Find("MJMask0");
		return mask != null && mask.transform.position == tile.transform.position;
	}

	[Fact]
	public void OnlyTilesFreeAboveAndOnOneSideCanBeSelected()
	{
		Game.Fresh();
		// The middle of three in a row has both sides taken.
		Game.PlayLayout("###.#-/z");
		// The trailing lone tile keeps the count even, so the layout can load.
		Assert.False(Selects(Game.At(2, 2, 0)));
		Assert.True(Selects(Game.At(1, 2, 0)));
		// A tile under another.
		Game.PlayLayout("#.#.#-/#....-/z");
		Assert.False(Selects(Game.At(1, 2, 0)));
		Assert.True(Selects(Game.At(1, 2, 1)));
		// An '@' tile sits half a column to the left, over the tile on its left too.
		Game.PlayLayout("##.#-/.@..-/z");
		Assert.False(Selects(Game.At(1, 2, 0)));
		Assert.True(Selects(Game.At(2, 2, 1)));
		Game.NoErrors();
	}

	[Fact]
	public void NoFreePairLeftReshufflesTheBoardByItself()
	{
		Game.Fresh();
		// Two stacks of four: only their tops are free, so a removal may leave two tops of two faces.
		GameObject[] Tops() => Game.Tiles().GroupBy(t => Game.Cell(t)[0]).Select(s => s.OrderBy(t => Game.Cell(t)[2]).Last()).ToArray();
		bool seen = false;
		// Faces are dealt anew each game, so up to 30 games are tried until a removal leaves tiles
		// with no free pair; if none turns up, the assert fails.
		for(int game = 0; game < 30 && !seen; game++)
		{
			Game.PlayLayout("#.#-/#.#-/#.#-/#.#-/z");
			while(MakeCube.CardAmount > 0 && !seen)
			{
				Game.RemovePair(Tops());
				seen = MakeCube.CardAmount > 0 && MakeCube.enPairAmount == 0;
			}
		}
		Assert.True(seen);
		// After 2.5 s the board must have reshuffled itself so that the two tops match again.
		Host.Run(2.5f);
		Assert.True(MakeCube.enPairAmount > 0);
		Assert.Equal(Game.Face(Tops()[0]), Game.Face(Tops()[1]));
		Game.NoErrors();
	}

	[Fact]
	public void LevelSelectStepsWrapAndJumpsClamp()
	{
		Game.Fresh();
		Game.Select(0, 0);
		Game.Press(KeyCode.Escape);
		Assert.Equal("Menu", Host.SceneName);

		Game.Select(0, 0);
		string Press(string button)
		{
			Game.Send("LevelType2", button);
			Host.Run(0.3f);
			return Game.Message();
		}
		// Left from level 1 wraps to 40, and right from 40 wraps to 1. Fast left from 1 stays at
		// 1. Fast steps move by ten but clamp at 40, and from 40 they go 30, 20, 10, 1.
		Assert.Equal("Level:40", Press("OnButtonLeft"));
		Assert.Equal("Level:1", Press("OnButtonRight"));
		Assert.Equal("Level:1", Press("OnButtonFastLeft"));
		Assert.Equal(new[] { "Level:11", "Level:21", "Level:31", "Level:40" }, Enumerable.Range(0, 4).Select(i => Press("OnButtonFastRight")));
		Assert.Equal(new[] { "Level:30", "Level:20", "Level:10", "Level:1" }, Enumerable.Range(0, 4).Select(i => Press("OnButtonFastLeft")));
		// Buttons rest for 0.3 s after a press.
		Game.Send("LevelType2", "OnButtonRight");
		// The unwaited press and this one come within the 0.3 s rest, so together they move only
		// one level, from 1 to 2.
		Assert.Equal("Level:2", Press("OnButtonRight"));
		Game.Send("LevelType2", "OnButtonHome");
		Host.Step();
		Assert.Equal("Menu", Host.SceneName);
		Game.NoErrors();
	}

	[Fact]
	public void HintsAndReshufflesGoByLevelAndStopAtZero()
	{
		// Tuples give the level with its expected hint and reshuffle counts. The GUI texture names
		// end in the current count.
		foreach(var (level, hints, reshuffles) in new[] { (4, 5, 3), (5, 4, 2), (10, 3, 1) })
		{
			Game.Fresh();
			Game.Play(0, level);
			Assert.Equal(hints, PlayScript.HintCount);
			Assert.Equal(reshuffles, PlayScript.ReshuffleCount);
			Assert.Contains(Host.Drawn, d => d.Text == "Gui/pbp_hint" + hints);
			Assert.Contains(Host.Drawn, d => d.Text == "Gui/pbp_reshuffle" + reshuffles);
		}
		// Level 10 was played last, so this spends its three hints and one reshuffle.
		for(int i = 3; i > 0; i--)
		{
			Game.ClickGui("Gui/pbp_hint" + i);
			Host.Run(0.6f);
		}
		Game.ClickGui("Gui/pbp_reshuffle1");
		Host.Run(2.5f);
		Assert.Equal(0, PlayScript.HintCount);
		Assert.Equal(0, PlayScript.ReshuffleCount);
		Host.Run(11f);
		string board = string.Join(" ", Game.Tiles().Select(t => t.name));
		// With both counts at zero the buttons must do nothing: no hint box, unchanged tile order,
		// and no count below zero.
		Game.ClickGui("Gui/pbp_hint0");
		Host.Run(0.6f);
		Game.ClickGui("Gui/pbp_reshuffle0");
		Host.Run(2.5f);
		Assert.Empty(Game.Shown("MjboxHint"));
		Assert.Equal(board, string.Join(" ", Game.Tiles().Select(t => t.name)));
		Assert.Equal(0, PlayScript.HintCount);
		Game.NoErrors();
	}

	[Fact]
	public void ViewDistanceStaysWithinItsLimits()
	{
		Game.Fresh();
		Game.Play(0, 0);
		// Starting just above the near limit, one zoom-in ends between 1.44 and 1.51. After that,
		// PageUp and the scroll wheel must not move the distance further.
		ProtectCameraFromWallClip.closestDistance1 = 1.6f;
		Game.ClickGui("Gui/pbp_zoom_in");
		Host.Run(0.5f);
		Assert.InRange(ProtectCameraFromWallClip.closestDistance1, 1.44f, 1.51f);
		float d = ProtectCameraFromWallClip.closestDistance1;
		Game.Press(KeyCode.PageUp);
		Host.SetAxis("Mouse ScrollWheel", 1);
		Host.Step();
		Assert.Equal(d, ProtectCameraFromWallClip.closestDistance1);

		Host.SetAxis("Mouse ScrollWheel", 0);
		// Starting just below the far limit, zoom-out ends between 19.99 and 20.06, and PageDown
		// and scroll-down then leave it unchanged.
		ProtectCameraFromWallClip.closestDistance1 = 19.95f;
		Game.ClickGui("Gui/pbp_zoom_out");
		Host.Run(0.5f);
		Assert.InRange(ProtectCameraFromWallClip.closestDistance1, 19.99f, 20.06f);
		d = ProtectCameraFromWallClip.closestDistance1;
		Game.Press(KeyCode.PageDown);
		Host.SetAxis("Mouse ScrollWheel", -1);
		Host.Step();
		Assert.Equal(d, ProtectCameraFromWallClip.closestDistance1);
		Game.NoErrors();
	}

	[Fact]
	public void CameraControlsStopAtTheirLimits()
	{
		Game.Fresh();
		Game.Play(0, 0);
		Transform mast = GameObject.Find("MjMast").transform;
		Transform cam = Camera.main.transform;
		void Repeat(string method, float value, int times, float seconds)
		{
			for(int i = 0; i < times; i++)
			{
				Game.Send("Main Camera", method, value);
				Host.Run(seconds);
			}
		}
		// Enough repeated moves push MjMast to its x and y limits, near 1.5 and -1.
		Repeat("CamMoveX", 1f, 300, 0.02f);
		Repeat("CamMoveY", -1f, 150, 0.02f);
		Assert.InRange(mast.position.x, 1.5f, 1.52f);
		Assert.InRange(mast.position.y, -1.02f, -1f);

		Repeat("CamZoom", 5f, 20, 0.02f);
		float z = cam.localPosition.z;
		// Five more zoom steps past the limit leave the camera's local z unchanged.
		Repeat("CamZoom", 5f, 5, 0.02f);
		Assert.Equal(z, cam.localPosition.z);

		// Rotation stops near 45° about x and 40° about y.
		Repeat("CamRotY", 5f, 80, 0.1f);
		Repeat("CamRotX", 5f, 80, 0.1f);
		Assert.InRange(cam.eulerAngles.x, 45f, 46.5f);
		Assert.InRange(cam.eulerAngles.y, 40f, 41.5f);
		Game.NoErrors();
	}

	[Fact]
	public void ControlPanelHidesTheLastReshuffleForGood()
	{
		Game.Fresh();
		// Level 10 starts with one reshuffle, so this click spends the last one and both reshuffle
		// items must stay hidden.
		Game.Play(0, 10);
		Camera panel = GameObject.Find("PanelCamera").GetComponent<Camera>();
		GameObject reshuffle = GameObject.Find("PanelCamera/ControlPanel/pblv_f20");
		GameObject reshuffleOther = GameObject.Find("PanelCamera/ControlPanel/pblv_f21");
		GameObject hint = GameObject.Find("PanelCamera/ControlPanel/pblv_f30");
		Game.Click(reshuffle, panel);
		Host.Run(0.5f);
		Assert.False(reshuffle.activeSelf);
		Assert.False(reshuffleOther.activeSelf);
		Assert.False(PlayScript.ReshuffleEnableFlag);

		// The reader of a selection clears it; a hint with more left comes back.
		ControlPanelScript.SelItemIndex = -1;
		Game.Click(hint, panel);
		Assert.Equal(4, ControlPanelScript.SelItemIndex);
		Host.Run(0.5f);
		Assert.True(hint.activeSelf);
		Assert.False(reshuffle.activeSelf);
		Game.NoErrors();
	}

	[Fact]
	public void ClassicPanelHidesSpentItemsAndTakesAPanelTap()
	{
		Game.Fresh();
		Game.Play(0, 0);
		// Panel items are the drawn rects one nineteen-and-a-half of the screen wide, and their y
		// values give the slots.
		List<float> Items() => Host.Drawn.Where(d => d.Rect.width == Screen.width / 19.5f).Select(d => d.Rect.y).ToList();
		List<float> all = Items();
		Assert.Equal(3, all.Count);
		PlayScript.HintCount = 0;
		Host.Step();
		// A spent item is dropped and the rest fill the first slots: two after the hints run out,
		// then one after the reshuffles.
		Assert.Equal(all.Take(2), Items());
		PlayScript.ReshuffleCount = 0;
		Host.Step();
		Assert.Equal(all.Take(1), Items());
		// A tap on the panel area sets the classic panel's selection to 99.
		Game.Click(new Vector3(1160, 200));
		Assert.Equal(99, GuiClassicScript.SelItemIndex);
		Game.NoErrors();
	}

	[Fact]
	public void MenuShowsTheNarrowLogoOnANarrowScreen()
	{
		Game.Fresh();
		// A 1024×768 screen must show logo_1024 and hide logo_1920.
		Host.SetScreen(1024, 768);
		Game.Load("Menu");
		Assert.True(Game.Object("MainMenuDialog/logo_1024").activeSelf);
		Assert.False(Game.Object("MainMenuDialog/logo_1920").activeSelf);
		Game.NoErrors();
	}
}
