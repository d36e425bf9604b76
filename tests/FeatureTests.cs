/*
 * Drives each feature of the game end to end through the Game helpers and the Host. A test resets
 * the host and settings with Game.Fresh and opens a scene with Load, Select or Play. It then feeds
 * clicks, keys, axes, touches or SendMessage calls and runs frames with Host.Step or Host.Run.
 * Finally it checks scene objects, static script fields, PlayerPrefs and the GUI calls recorded in
 * Host.Drawn. Every test ends with Game.NoErrors, so any error the host collected during the run
 * fails it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;

// One test a feature of the game, each started as the example starts it.
public class FeatureTests
{
	[Fact]
	public void MenuShowsTheSavedStyleAndItsButtonsWork()
	{
		Game.Fresh();
		PlayerPrefs.SetInt("SelStyle", 1);
		Game.Load("Menu");
		Assert.True(Game.Object("MainMenuDialog/logo_1920").activeSelf);
		Assert.False(Game.Object("MainMenuDialog/logo_1024").activeSelf);
		Assert.False(Game.Object("MainMenuDialog/pb_mahjong").activeSelf);
		Assert.True(Game.Object("MainMenuDialog/pb_fruit").activeSelf);
		GameObject help = Game.Object("MainMenuDialog/HelpDialog");
		Assert.False(help.activeSelf);

		Game.Send("Menu", "OnButton_Style", 0);
		Assert.True(Game.Object("MainMenuDialog/pb_mahjong").activeSelf);
		Assert.False(Game.Object("MainMenuDialog/pb_fruit").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("SelStyle"));

		Game.Send("Menu", "OnButton_Help");
		Assert.True(help.activeSelf);
		// While help is open, and again right after it closes, Play leaves the scene on Menu; the
		// same call opens LevelType2 only after the 0.8 s run below.
		Game.Send("Menu", "OnButton_Play", 1);
		Assert.Equal("Menu", Host.SceneName);
		Game.Click(new Vector3(20, 20));
		Assert.False(help.activeSelf);
		Game.Send("Menu", "OnButton_Play", 1);
		Assert.Equal("Menu", Host.SceneName);

		Game.Press(KeyCode.Escape);
		Assert.True(Host.QuitRequested);

		Host.Run(0.8f);
		Game.Send("Menu", "OnButton_Play", 1);
		Assert.Equal("LevelType2", Host.SceneName);
		Assert.Equal(1, MenuScript.SelPage);
		Game.NoErrors();
	}

	[Fact]
	public void MenuBackdropLaysTheBoardAndSwingsTheCamera()
	{
		Game.Fresh();
		Game.Load("Menu");
		// Game.Count counts the '#' and '@' marks before the first 'z', so the backdrop must show
		// one Mjbox_ renderer per mark of this layout.
		Assert.Equal(Game.Count(LevelTable0.TabDef0[1]), Game.Shown("Mjbox_").Count);
		Transform cam = Camera.main.transform;
		Vector3 start = cam.position;
		Host.Run(10f);
		// The camera is more than 3 units from its start after 10 s and back within 0.1 after 20
		// s, so its swing returns to the start in 20 s.
		Assert.True(Vector3.Distance(start, cam.position) > 3f);
		Host.Run(10f);
		Assert.True(Vector3.Distance(start, cam.position) < 0.1f);
		Game.NoErrors();
	}

	[Fact]
	public void LevelSelectShowsTheLevelWithItsBestAndOpensIt()
	{
		Game.Fresh();
		PlayerPrefs.SetFloat("RecordTimeC0_3", 65.5f);
		PlayerPrefs.SetInt("RecordCountC0_3", 2);
		Game.Select(0, 3);
		// A time of 65.5 s shows as 01:05, whole minutes and seconds, with the count 2 in
		// brackets; level index 3 shows as Level:4.
		Assert.Equal("Level:4   Best:01:05 (2)", Game.Message());

		Game.Send("LevelType2", "OnButtonRight");
		Host.Run(0.4f);
		// Level index 4 has no saved record, so the message has no Best part.
		Assert.Equal("Level:5", Game.Message());
		// A click at (100, 300) keeps the level select open, while one at (640, 360) opens
		// MainGame with SelLevel already moved to 4 by the right button.
		Game.Click(new Vector3(100, 300));
		Assert.Equal("LevelType2", Host.SceneName);
		Game.Click(new Vector3(640, 360));
		Assert.Equal("MainGame", Host.SceneName);
		Assert.Equal(4, MenuScript.SelLevel);
		Game.NoErrors();
	}

	[Fact]
	public void LevelPreviewShowsTheLevelsTilesInTheBox()
	{
		Game.Fresh();
		Game.Select(1, 0);
		Camera preview = GameObject.Find("SubLevelDialog0/Camera").GetComponent<Camera>();
		Assert.Equal(Game.Count(LevelTableC10.TabDef[0]), Game.Shown("Mjbox_").Count);
		foreach(GameObject cell in Game.Shown("Mjbox_"))
		{
			Vector3 p = preview.WorldToScreenPoint(cell.transform.position);
			Assert.InRange(p.x, 256f, 1024f);
			Assert.InRange(p.y, 252f, 612f);
		}

		// Left from level 0 of page 1 wraps round to index 19 of LevelTableC11, and the preview
		// must then show that layout's tile count.
		Game.Send("LevelType2", "OnButtonLeft");
		Assert.Equal(Game.Count(LevelTableC11.TabDef[19]), Game.Shown("Mjbox_").Count);
		Game.NoErrors();
	}

	[Fact]
	public void PlayDealsTheLevelAndRemovesAClickedFreePair()
	{
		Game.Fresh();
		Game.Play(0, 0);
		Assert.Equal(Game.Count(LevelMapTableOne.TabDef[0]), MakeCube.CardAmount);
		Assert.Equal(MakeCube.CardAmount, Game.Tiles().Count);
		// Every face is dealt an even number of times, so each tile has a partner.
		Assert.All(Game.Tiles().GroupBy(Game.Face), g => Assert.Equal(0, g.Count() % 2));
		Assert.Contains(Host.Drawn, d => d.Text == "1");
		Assert.Contains(Host.Drawn, d => d.Text == MakeCube.CardAmount + "#" + MakeCube.enPairAmount);

		GameObject[] pair = Game.FreePair();
		int[] a = Game.Cell(pair[0]), b = Game.Cell(pair[1]);
		Game.Click(pair[0]);
		// Selecting the first tile moves the MJMask0 marker onto it; the 0.3 s run before the
		// second click is the same pause Game.RemovePair uses.
		Assert.Equal(pair[0].transform.position, GameObject.Find("MJMask0").transform.position);
		Host.Run(0.3f);
		Game.Click(pair[1]);
		Host.Run(1f);
		// Because 12 tiles remain after one pair, the deal had 14. The score is the sum of the x
		// and y gaps between the two cells, so cells (1, 3) and (4, 5) would give 3 + 2 = 5.
		Assert.Equal(12, MakeCube.CardAmount);
		Assert.Equal(12, Game.Tiles().Count);
		Assert.Equal(Mathf.Abs(a[0] - b[0]) + Mathf.Abs(a[1] - b[1]), PlayScript.CurrentScore);
		Game.NoErrors();
	}

	[Fact]
	public void HintMarksAFreeMatchingPairForAWhile()
	{
		Game.Fresh();
		Game.Play(0, 0);
		Game.ClickGui("Gui/pbp_hint5");
		Host.Step();
		// The button's texture name carries the hints left: 5 before the click, 4 after it, with
		// HintCount matching.
		Assert.Equal(4, PlayScript.HintCount);
		Assert.Contains(Host.Drawn, d => d.Text == "Gui/pbp_hint4");
		// Each MjboxHint marker is matched to the tile at its position, using the approximate
		// Vector3 equality. Single throws, and fails the test, if no tile or more than one sits
		// there.
		GameObject[] marked = Game.Shown("MjboxHint").Select(m => Game.Tiles().Single(t => t.transform.position == m.transform.position)).ToArray();
		Assert.Equal(2, marked.Length);
		Assert.Equal(Game.Face(marked[0]), Game.Face(marked[1]));
		// Game.Free looks only at left and right neighbours on the same row and layer, which is
		// enough for this one-layer level.
		Assert.All(marked, t => Assert.True(Game.Free(t)));

		// After 10.6 s of frames the markers are gone.
		Host.Run(10.6f);
		Assert.Empty(Game.Shown("MjboxHint"));
		Game.NoErrors();
	}

	[Fact]
	public void ReshuffleDealsTheTilesToTheSameCells()
	{
		Game.Fresh();
		Game.Play(0, 0);
		// Each map goes from the cell "x:y:layer" to the index part of the tile's name;
		// ToDictionary throws if two tiles share a cell.
		Dictionary<string, string> before = Game.Tiles().ToDictionary(t => string.Join(":", Game.Cell(t)), t => t.name.Split(':')[1]);
		List<string> faces = Game.Tiles().Select(Game.Face).OrderBy(f => f).ToList();
		Game.ClickGui("Gui/pbp_reshuffle3");
		Host.Run(2.5f);
		Assert.Equal(2, PlayScript.ReshuffleCount);
		Dictionary<string, string> after = Game.Tiles().ToDictionary(t => string.Join(":", Game.Cell(t)), t => t.name.Split(':')[1]);
		// The same cells and the same sorted faces must come back, yet at least one cell must hold
		// a tile with another index, so a deal that leaves every tile in place fails.
		Assert.Equal(before.Keys.OrderBy(k => k), after.Keys.OrderBy(k => k));
		Assert.Equal(faces, Game.Tiles().Select(Game.Face).OrderBy(f => f));
		Assert.Contains(before, cell => after[cell.Key] != cell.Value);
		Game.NoErrors();
	}

	[Fact]
	public void ALoneFreeTileGoesDownToTheBottomLayer()
	{
		Game.Fresh();
		// A tile on the left and a stack of three on the right: after the free pair, only the
		// stack's top is free.
		Game.PlayLayout("....-#.#.-....-/" + "....-..#.-....-/" + "....-..#.-....-/" + "z");
		// Game.Count gives 2 + 1 + 1 = 4 tiles for this layout. After the pair goes, the two tiles
		// left must both be on layer 0, one of them at (3, 3, 0), each at z 0.34 to three places.
		Game.RemovePair(new[] { Game.At(1, 3, 0), Game.At(3, 3, 2) });
		Host.Run(2f);
		Assert.Equal(2, Game.Tiles().Count);
		Assert.All(Game.Tiles(), t => Assert.Equal(0, Game.Cell(t)[2]));
		Assert.Contains(Game.Tiles(), t => Game.Cell(t).SequenceEqual(new[] { 3, 3, 0 }));
		Assert.All(Game.Tiles(), t => Assert.Equal(0.34f, t.transform.position.z, 3));

		Game.RemovePair(Game.Tiles().ToArray());
		Assert.Equal(0, MakeCube.CardAmount);
		Game.NoErrors();
	}

	[Fact]
	public void ZoomWheelKeysPinchAndDragMoveTheCamera()
	{
		Game.Fresh();
		Game.Play(0, 0);
		Transform cam = Camera.main.transform;
		float z = cam.localPosition.z;
		Game.ClickGui("Gui/pbp_zoom_in");
		Host.Run(0.5f);
		// Zoom in raises local z by 0.85 to 1 over 0.5 s, and zoom out brings it back to within
		// 0.1 of the start.
		Assert.InRange(cam.localPosition.z, z + 0.85f, z + 1f);
		Game.ClickGui("Gui/pbp_zoom_out");
		Host.Run(0.5f);
		Assert.InRange(cam.localPosition.z, z - 0.1f, z + 0.1f);

		z = cam.localPosition.z;
		Game.Press(KeyCode.PageUp);
		Host.Step();
		// PageUp held for one frame adds 0.15 to local z, and PageDown takes it back off. A wheel
		// value of -1 for one frame lowers z by 0.15.
		Assert.Equal(z + 0.15f, cam.localPosition.z, 3);
		Game.Press(KeyCode.PageDown);
		Host.Step();
		Assert.Equal(z, cam.localPosition.z, 3);
		Host.SetAxis("Mouse ScrollWheel", -1);
		Host.Step();
		Host.SetAxis("Mouse ScrollWheel", 0);
		Host.Step();
		Assert.Equal(z - 0.15f, cam.localPosition.z, 3);

		z = cam.localPosition.z;
		// The touches start 80 px apart and spread to 240 px apart; the 0.8 gain in z is checked
		// after they lift.
		Host.SetTouches(new Vector2(600, 300), new Vector2(680, 300));
		Host.Run(0.5f);
		Host.SetTouches(new Vector2(520, 300), new Vector2(760, 300));
		Host.Run(0.2f);
		Host.SetTouches();
		Host.Step();
		Assert.Equal(z + 0.8f, cam.localPosition.z, 3);

		Vector3 away = new Vector3(640, 600);
		// Holding the mouse down at (640, 600) with Mouse X at 5 for 0.2 s turns CameraRig to a
		// yaw of 30 degrees, compared after rounding to whole degrees.
		Host.SetMouse(away, true);
		Host.Step();
		Host.SetAxis("Mouse X", 5);
		Host.Run(0.2f);
		Host.SetAxis("Mouse X", 0);
		Host.SetMouse(away, false);
		Host.Step();
		Assert.Equal(30f, GameObject.Find("CameraRig").transform.eulerAngles.y, 0);
		Game.NoErrors();
	}

	[Fact]
	public void ClearingTheBoardSavesTheRecordAndOffersTheDialog()
	{
		Game.Fresh();
		Game.Play(0, 0);
		Host.Run(5f);
		Game.Solve();
		Assert.Equal(0, MakeCube.CardAmount);
		// The saved time includes the 5 s run before solving, so it is at least 5 s.
		Assert.InRange(PlayerPrefs.GetFloat("RecordTimeC0_0"), 5f, 60f);
		Assert.Equal(1, PlayerPrefs.GetInt("RecordCountC0_0"));

		Game.Click(GameObject.Find("done_menu"), GameObject.Find("Menu1Camera").GetComponent<Camera>());
		Assert.Equal("LevelType2", Host.SceneName);
		Host.Run(0.2f);
		Assert.Matches(@"^Level:1   Best:00:\d\d \(1\)$", Game.Message());
		Game.NoErrors();
	}

	[Fact]
	public void HomeLeavesPlayForLevelSelectAndSavesThePanelPlace()
	{
		Game.Fresh();
		PlayerPrefs.SetInt("PanelPosIndex", 1);
		Game.Play(0, 2);
		Game.ClickGui("Gui/pbp_home");
		Assert.Equal("LevelType2", Host.SceneName);
		Assert.Equal(0, PlayerPrefs.GetInt("PanelPosIndex"));
		Host.Run(0.2f);
		Assert.Equal("Level:3", Game.Message());
		Game.NoErrors();
	}

	[Fact]
	public void StartFileBuildsTheLevelFile()
	{
		Game.Fresh();
		Game.Play(0, 0);
		// A line of blanks is skipped.
		string kept = File.ReadAllText("mjdef.txt");
		// The file is restored right after Send, which has already run StartFile and one frame;
		// the leading line of blanks must not change the tile count.
		File.WriteAllText("mjdef.txt", "   \n" + kept);
		Game.Send("Scripts", "StartFile", 0);
		File.WriteAllText("mjdef.txt", kept);
		Host.Run(0.5f);
		Assert.Equal(Game.Count(kept), MakeCube.CardAmount);
		Assert.Equal(MakeCube.CardAmount, Game.Tiles().Count);
		Assert.Equal(3, MakeCube.DefMaxZ);
		Assert.True(MakeCube.enPairAmount > 0);
		Game.NoErrors();
	}

	[Fact]
	public void CameraControlsPanZoomTurnAndPlaceTheCamera()
	{
		Game.Fresh();
		Game.Play(0, 0);
		Transform mast = GameObject.Find("MjMast").transform;
		Transform cam = Camera.main.transform;
		Game.Send("Main Camera", "CamMoveX", 1f);
		Game.Send("Main Camera", "CamMoveY", -1f);
		Assert.True(mast.position.x > 0.005f);
		Assert.True(mast.position.y < -0.005f);

		float z = cam.position.z;
		Game.Send("Main Camera", "CamZoom", 5f);
		Host.Step();
		Assert.True(cam.position.z > z + 0.2f);
		Game.Send("Main Camera", "CamZoom1", -1f);
		Host.Run(0.2f);
		Assert.True(cam.position.z < z + 0.2f);

		Game.Send("Main Camera", "CamRotX", 5f);
		Game.Send("Main Camera", "CamRotY", -5f);
		Host.Run(0.2f);
		// eulerAngles reads in 0..360, so the tilt of -0.5 to -2 degrees from CamRotY -5 shows as
		// 358 to 359.5, while CamRotX 5 gives a yaw of 0.5 to 2.
		Assert.InRange(cam.eulerAngles.y, 0.5f, 2f);
		Assert.InRange(cam.eulerAngles.x, 358f, 359.5f);
		Game.Send("Main Camera", "CamZPos", -9f);
		Assert.Equal(-9f, cam.position.z, 3);
		Game.NoErrors();
	}

	[Fact]
	public void ControlPanelButtonReportsItsIndexAndHidesAMoment()
	{
		Game.Fresh();
		Game.Play(0, 0);
		Assert.Equal(MakeCube.CardAmount + "(" + MakeCube.enPairAmount + ")\n", Game.Object("PanelCamera/ControlPanel/mess_1").GetComponent<TextMesh>().text);
		GameObject button = GameObject.Find("PanelCamera/ControlPanel/pblv_f10");
		Game.Click(button, GameObject.Find("PanelCamera").GetComponent<Camera>());
		// The pblv_f10 button reports index 2, hides when clicked and is shown again within 0.3 s.
		Assert.Equal(2, ControlPanelScript.SelItemIndex);
		Assert.False(button.activeSelf);
		Host.Run(0.3f);
		Assert.True(button.activeSelf);

		Transform panel = GameObject.Find("PanelCamera/ControlPanel").transform;
		Game.Send("PanelCamera", "SetPanelPos");
		// Each SetPanelPos call moves the panel to the other side: first to 50 + 16/9 - 0.22 ≈
		// 51.558, then to 50 - 16/9 + 0.22 ≈ 48.442, both checked to three places.
		Assert.Equal(50f + 16f / 9f - 0.22f, panel.position.x, 3);
		Game.Send("PanelCamera", "SetPanelPos");
		Assert.Equal(50f - 16f / 9f + 0.22f, panel.position.x, 3);
		Game.NoErrors();
	}

	[Fact]
	public void ClassicPanelShowsTheGameAndKeepsTheFirstTap()
	{
		Game.Fresh();
		Game.Play(0, 0);
		Assert.Contains(Host.Drawn, d => d.Kind == "label" && d.Text == MakeCube.CardAmount + "(" + MakeCube.enPairAmount + ")");
		Assert.Contains(Host.Drawn, d => d.Kind == "label" && d.Text == PlayScript.CurrentRunTimeStr);
		// GUI y counts from the top and screen y from the bottom, so Screen.height - item.y - 5
		// clicks 5 px inside the item's top left corner.
		Rect item = Host.Drawn.First(d => d.Rect.width == Screen.width / 19.5f).Rect;
		Game.Click(new Vector3(item.x + 5, Screen.height - item.y - 5));
		Assert.Equal(0, GuiClassicScript.SelItemIndex);
		// A second tap at (1160, 200) leaves SelItemIndex at 0, so the first choice stays.
		Game.Click(new Vector3(1160, 200));
		Assert.Equal(0, GuiClassicScript.SelItemIndex);
		Game.NoErrors();
	}

	[Fact]
	public void GameOverTextDropsAndTheExplosionGoesOff()
	{
		Game.Fresh();
		Game.Load("MainGame");
		Game.Send("Effects", "CreateGameOver", "");
		GameObject text = GameObject.Find("text_gameover(Clone)");
		// The text starts 6.5 to 7 units up at half alpha and has fallen to y 0 after 1 s.
		Assert.InRange(text.transform.position.y, 6.5f, 7f);
		Assert.Equal(0.5f, text.GetComponent<Renderer>().material.color.a);
		Host.Run(1f);
		Assert.Equal(0f, text.transform.position.y);

		Game.Send("Effects", "CreateFinalTime", "");
		Assert.Equal(Vector3.zero, GameObject.Find("glitter_21(Clone)").transform.position);
		Host.Run(2.1f);
		Assert.Null(GameObject.Find("glitter_21(Clone)"));
		Game.NoErrors();
	}

	[Fact]
	public void RotateScriptSpinsItsObjectBackward()
	{
		Game.Fresh();
		Game.Load("Menu");
		Transform t = GameObject.Find("RotateObject").transform;
		float z = t.eulerAngles.z;
		Host.Run(2f);
		// The z angle drops by 10 degrees over 2 s, which is 5 degrees a second, compared to two
		// places.
		Assert.Equal(z - 10f, t.eulerAngles.z, 2);
		Game.NoErrors();
	}
}
