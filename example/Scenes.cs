// The host's part of the scenes "Menu", "LevelType2" and "MainGame": the objects, with the names
// that the scripts look up and the inspector fields that they need, built in code.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

public static class Scenes
{
	public static void Register()
	{
		Host.AddScene("Menu", Menu);
		Host.AddScene("LevelType2", LevelType2);
		Host.AddScene("MainGame", MainGame);
	}

	static GameObject Make(string name, Transform parent, Vector3 localPosition, params System.Type[] components)
	{
		GameObject g = new GameObject(name);
		// The parent setter keeps the world pose of the new object at the origin, so localPosition
		// must be set after it to place the object relative to the parent.
		if(parent != null) g.transform.parent = parent;
		g.transform.localPosition = localPosition;
		// Components are added while Host builds the scene, so Awake waits until every object
		// exists and these fields have been filled in.
		foreach(System.Type t in components) g.AddComponent(t);
		return g;
	}

	static Camera MainCamera(Transform parent, Vector3 localPosition)
	{
		GameObject g = Make("Main Camera", parent, localPosition, typeof(Camera));
		// Camera.main looks for this tag.
		g.tag = "MainCamera";
		return g.GetComponent<Camera>();
	}

	static void Menu()
	{
		GameObject target = Make("MenuTarget", null, Vector3.zero);
		MainCamera(null, Vector3.zero).gameObject.AddComponent<MenuAniProc>().target = target.transform;
		GameObject dialog = Make("MainMenuDialog", null, new Vector3(0, 0, -1));
		// Children take local positions: under the dialog at z -1, HelpDialog lies at world z -1.5
		// and each logo at (0, 0.8, -1).
		Make("HelpDialog", dialog.transform, new Vector3(0, 0, -0.5f), typeof(Renderer));
		Make("logo_1920", dialog.transform, new Vector3(0, 0.8f, 0), typeof(Renderer));
		Make("logo_1024", dialog.transform, new Vector3(0, 0.8f, 0), typeof(Renderer));
		Make("pb_mahjong", dialog.transform, new Vector3(0, -0.8f, 0), typeof(Renderer));
		Make("pb_fruit", dialog.transform, new Vector3(0, -0.8f, 0), typeof(Renderer));
		Make("Menu", null, Vector3.zero, typeof(MenuScript));
		Make("RotateObject", null, new Vector3(0, 0, -1.5f), typeof(Renderer), typeof(RotateScript));
	}

	static void LevelType2()
	{
		// Each scene has its own main camera; here it looks from z -10.
		MainCamera(null, new Vector3(0, 0, -10)).orthographic = true;
		Make("DynamicLight", null, new Vector3(0, 0, -5));
		GameObject panel = Make("UiPanel", null, Vector3.zero);
		Make("Message", panel.transform, Vector3.zero, typeof(Text));
		Make("LevelType2", null, Vector3.zero, typeof(LevelType2Script));
	}

	static void MainGame()
	{
		Make("Scripts", null, Vector3.zero, typeof(MakeCube));
		GameObject mast = Make("MjMast", null, Vector3.zero);
		GameObject rig = Make("CameraRig", null, Vector3.zero, typeof(FreeLookCam), typeof(ProtectCameraFromWallClip));
		// The rig sits at the origin, so the camera's world position is (0, 0, -8).
		Camera cam = MainCamera(rig.transform, new Vector3(0, 0, -8));
		cam.gameObject.AddComponent<CameraProc>().target = mast.transform;
		// The camera is set before Awake, which runs only once the scene is built.
		Make("Play", null, Vector3.zero).AddComponent<PlayScript>()._camPlayer = cam;
		Make("Effects", null, Vector3.zero, typeof(SpecialEffectsScript), typeof(FinalProc));
		// Three styles for the classic GUI.
		Make("GuiClassic", null, Vector3.zero).AddComponent<GuiClassicScript>().GsItem = new[] { new GUIStyle(), new GUIStyle(), new GUIStyle() };

		// The 3D control panel, under its own camera away from the board; it starts on the left.
		GameObject panelCamera = Make("PanelCamera", null, new Vector3(50, 0, 0), typeof(Camera));
		Camera pc = panelCamera.GetComponent<Camera>();
		pc.orthographic = true;
		pc.orthographicSize = 1;
		// At local (-1.56, -0.6, 5) under the camera at x 50, the panel lies at world (48.44,
		// -0.6, 5), in front of its camera and far from the board.
		GameObject controlPanel = Make("ControlPanel", panelCamera.transform, new Vector3(-1.56f, -0.6f, 5), typeof(Renderer));
		controlPanel.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		Transform cp = controlPanel.transform;
		// Buttons scale under the panel's 0.2: the background becomes 0.44 by 1.0 world units,
		// half the height of a view with orthographicSize 1. At local z 1 it lies behind the
		// buttons.
		Button(Make("pblv_panel", cp, new Vector3(0, 0, 1)), 2.2f, 5f);
		// Seven rows, from local y 1.8 down to -1.8 in steps of 0.6, give pblv_f00 to pblv_f61.
		// Each ..0 button lies nearer the panel camera than its ..1 twin at z 0.5, so a ray meets
		// it first when both are active.
		for(int i = 0; i <= 6; i++)
		{
			Button(Make("pblv_f" + i + "0", cp, new Vector3(0, 1.8f - 0.6f * i, 0)), 1.6f, 0.5f);
			Button(Make("pblv_f" + i + "1", cp, new Vector3(0, 1.8f - 0.6f * i, 0.5f)), 1.6f, 0.5f);
		}
		// Third buttons for rows 2 and 3, behind the other two at z 0.7.
		Button(Make("pblv_f22", cp, new Vector3(0, 0.6f, 0.7f)), 1.6f, 0.5f);
		Button(Make("pblv_f32", cp, new Vector3(0, 0, 0.7f)), 1.6f, 0.5f);
		// Five text lines, all at the same spot under the buttons.
		for(int i = 0; i <= 4; i++) Make("mess_" + i, cp, new Vector3(0, -2.4f, 0), typeof(TextMesh));
		panelCamera.AddComponent<ControlPanelScript>();
	}

	static void Button(GameObject g, float width, float height)
	{
		// A thin box; the Renderer lets Look list it and the BoxCollider lets Physics.Raycast hit
		// it.
		g.transform.localScale = new Vector3(width, height, 0.1f);
		g.AddComponent<Renderer>();
		g.AddComponent<BoxCollider>();
	}
}
