/*
 * Runs the play screen of a tile-matching level. Start reads the page, level and style from
 * MenuScript, sets hint and reshuffle allowances, loads the saved best time and lays out an
 * immediate-mode GUI scaled to the screen. Update runs a timed intro through RunStep: it tilts the
 * camera, asks the "Scripts" object to build the level, then enables input. Update also carries
 * out the actions that buttons queue in SelMenuFunction. OnGUI draws the HUD and, once input is
 * enabled, polls card picking, mouse and touch. When MakeCube.FinalFlag rises during play, the
 * finish step spawns a result dialog whose buttons are picked through its own camera, and saves
 * the record to PlayerPrefs.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Needs scene objects named "Scripts" and "Main Camera", and MenuScript statics that are already
/// set when the scene loads.
/// </summary>
public class PlayScript : MonoBehaviour {
	
	public GUISkin skin;
	public Texture2D myGUI_Title;
	public Texture2D myGUI_Play;
	public Texture2D myGUI_Menu;
	public Texture2D myGUI_TopBar1920;
	public Texture2D myGUI_TopBar1024;
	public Texture2D myGUI_BottomBar1920;
	public Texture2D myGUI_BottomBar1024;
	
	GUIStyle gsTitle = new GUIStyle();
	GUIStyle gsTopBar = new GUIStyle();
	GUIStyle gsBottomBar = new GUIStyle();
	GUIStyle gsPlay = new GUIStyle();
	GUIStyle gsMenu = new GUIStyle();
	
	GameObject CubeManager;
	GameObject CamManager;
	
	/// <summary>
	/// Screen width over the 1920-pixel reference, so on a 960-wide screen this is 0.5 and
	/// smallFont is 25 points.
	/// </summary>
	float DevScale = 1.0f;
	float DevVScale = 1.0f;
	
	Vector3 touchStart;
	
	float GuiScoreTitleStartX;
	float GuiScoreTitleStartY;
	float GuiScoreTitleWidth;
	float GuiScoreTitleHeight;
	
	float GuiBottomStartX;
	float GuiBottomStartY;
	float GuiBottomWidth;
	float GuiBottomHeight;
	
	float GuiPlayStartX;
	float GuiPlayStartY;
	float GuiPlayWidth;
	float GuiPlayHeight;
	
	float GuiMenuStartX;
	float GuiMenuStartY;
	float GuiMenuWidth;
	float GuiMenuHeight;
	
	float RateWH;
	/// <summary>
	/// X is scaled against a 1920-wide reference and Y against a 1108-high one; all layout in
	/// GuiDefinePosition uses these.
	/// </summary>
	float ScreenRateX, ScreenRateY;

	/// <summary>
	/// Action code that Update consumes: 100 home, 200/201 zoom in, 300/301 zoom out, 400
	/// reshuffle, 500 hint, 800 replay, 900 next, 0 idle.
	/// </summary>
	int SelMenuFunction;
	
	float MasterStep = 3.0f;
	/// <summary>
	/// Debounce timer: the side buttons in GuiPbShowProc act only while it is below zero, and each
	/// action sets it again.
	/// </summary>
	float KeyBusyTime = 0.5f;
	bool QuitMode;
	
	bool InternetExistFlag;
	
	int GameOverType; //0-play 1-Lose 2-Win 3-Show
	float ShowGameOverTime;
	
	float StartRunTime; //For calculate current running time
	bool StartRunFlag;
	
	float CurrentRunTime;
	public static string CurrentRunTimeStr;
	
	GUIStyle smallFont;
	GUIStyle LogoFont;
	
	GameObject FinalDialog;
	Camera Menu1Cam;
	Quaternion quatAng;
	float MaxScore;
	int FinalMessCount;
	
	int SelPage;
	int SelLevel0,SelLevel1;
	string LevelName;
	int BoxStyle;
	
	/// <summary>
	/// StepCount is the wait timer for the intro and finish steps; RunStep is the current step,
	/// starting at 1000 and jumping to 10000 on a win.
	/// </summary>
	float StepCount;
	int RunStep;
	
	public Camera _camPlayer;
	/// <summary>
	/// Maximum ray length both for picking cards and for picking dialog buttons.
	/// </summary>
	float _fDistance = 20f;
	Ray _ray;
	RaycastHit _rayhit;
	/// <summary>
	/// Lockout after a click, during which Checkray picks nothing.
	/// </summary>
	float CheckRayTime;
	/// <summary>
	/// CheckTouchTime is the short delay after fingers touch down; CheckTouchTime1 starts at 3 s
	/// and is cleared when the intro enables input.
	/// </summary>
	float CheckTouchTime;
	float CheckTouchTime1;
	
	float ZoomingTime;
	
	/// <summary>
	/// Remaining reshuffles and hints, shown by the numbered icons that GuiTitleHintReshuffleLoad
	/// loads.
	/// </summary>
	public static int ReshuffleCount;
	public static int HintCount;
	
	Touch ScrTouch0;
	Touch ScrTouch1;
	float ScrTouchDistanceOld;
	Touch ScrTouchDistance;
	
	Vector3 initialTouch0Position   = new Vector3();
	Vector3 initialTouch1Position   = new Vector3();
	Vector3 initialCameraPosition   = new Vector3();
	Vector3 initialMidPointScreen   = new Vector3();

	
	/// <summary>
	/// Awake creates styles only for image slots 0–3 and for all ten button slots; GuiShow reads
	/// image slots 0–3 and GuiPbShowProc reads button slots 0–4.
	/// </summary>
	GUIStyle[] GuiImageObject = new GUIStyle[10];
	GUIStyle[] GuiPbObject = new GUIStyle[10];
	float[] GuiImageStartX = new float[10];
	float[] GuiImageStartY = new float[10];
	float[] GuiImageWidth = new float[10];
	float[] GuiImageHeight = new float[10];
	float[] GuiLabelStartX = new float[10];
	float[] GuiLabelStartY = new float[10];
	float[] GuiLabelWidth = new float[10];
	float[] GuiLabelHeight = new float[10];
	float[] GuiPbStartX = new float[10];
	float[] GuiPbStartY = new float[10];
	float[] GuiPbWidth = new float[10];
	float[] GuiPbHeight = new float[10];
	GUIStyle GuiImageBottom = new GUIStyle();
	float GuiImageBottomX;
	float GuiImageBottomY;
	float GuiImageBottomWidth;
	float GuiImageBottomHeight;
	
	bool ScrZoom = false;
	bool ScrMove = false;
	bool ScrRot = false;
	
	/// <summary>
	/// Screen position of the last click whose ray hit a collider.
	/// </summary>
	public static Vector3 SelectedScrPos;
	
	public static bool ReshuffleEnableFlag;
	public static bool HintEnableFlag;
	bool EnableTouchFlag;
	
	bool MouseDownFlag;
	bool MouseRightDownFlag;
	bool GetACardFlag;
	
	/// <summary>
	/// Stored under "PanelPosIndex"; WriteSetting turns any positive value into 0 before saving.
	/// </summary>
	int PanelPosIndex;
	public static int CurrentScore;
	
	public static float RecordTime;
	public static int RecordCount;
	public static string RecordTimeString;
	public static string RecordCountString;
	
	/// <summary>
	/// A mouse axis must exceed this before a drag rotates the camera; it is 2.0 after a release
	/// and drops to 0.1 once a drag is under way.
	/// </summary>
	float MoveEnableVal = 1f;
	/// <summary>
	/// Runs before Start, so these styles already exist when GuiTitleTextureLoad assigns their
	/// backgrounds.
	/// </summary>
	void Awake() {
		int k;
		for(k=0;k<4;k++) GuiImageObject[k] = new GUIStyle();
		for(k=0;k<10;k++) GuiPbObject[k] = new GUIStyle();
	}
	
	void Start () {
		RateWH = (float)Screen.width / Screen.height;
		ScreenRateX = Screen.width / 1920f;
		ScreenRateY = Screen.height / 1108f;
		
		CubeManager = GameObject.Find("Scripts");
		CamManager = GameObject.Find("Main Camera");
		
		DevScale = Screen.width / 1920.0f;
		DevVScale = Screen.height / 1080.0f;

		// Depth from the main camera to this object, used only to find the visible left and right
		// world edges, which are logged.
		float dist = (transform.position - Camera.main.transform.position).z;
		float leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).x;
		float rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, dist)).x;
		
		Debug.Log("RightBorder  " + leftBorder + "  " + rightBorder);
		
		gsTitle.normal.background = myGUI_Title;
		smallFont = new GUIStyle();
		smallFont.normal.textColor = new Color(0.75f, 1f, 1f, 0.7f);
		smallFont.fontSize = (int)(50f * DevScale);
		
		gsBottomBar.normal.background = myGUI_BottomBar1920;
		GuiBottomStartX = 0f;
		GuiBottomWidth = Screen.width;
		// Bar height follows screen width: 1920 wide gives 85 × 1.2 = 102 px, and 960 wide gives
		// 51 px.
		GuiBottomHeight = Screen.width / 1920.0f * 85.0f * 1.2f;
		GuiBottomStartY = 0f;
		
		gsTopBar.normal.background = myGUI_TopBar1920;
		GuiScoreTitleStartX = 0f;
		GuiScoreTitleStartY = 0f * DevVScale;
		GuiScoreTitleWidth = Screen.width;
		GuiScoreTitleHeight = Screen.width / 1920.0f * 90.0f;

		// The camera distance is static and survives scene loads, so each level resets it to 6.
		ProtectCameraFromWallClip.closestDistance1 = 6.0f;
		BoxStyle = MenuScript.BoxStyle;
		SelPage = MenuScript.SelPage;
		
		int k = MenuScript.SelLevel;
		SelLevel0 = k;
		SelLevel1 = k+1;
		Debug.Log("Start SelLevel = " + SelLevel0 + " SelPage=" + SelPage);
		
		// Level label is page × 40 plus the one-based level: page 1, level index 4 gives "45".
		LevelName = "" + (SelPage *40 + SelLevel1);
		
		
		InternetExistFlag = MenuScript.InternetExistFlag;
		
		ReadRecord(BoxStyle,SelLevel0);
		ReadSetting();
		QuitMode = false;
		
		HintCount = 0;
		ReshuffleCount = 0;
		// Levels 0–4 get 5 hints and 3 reshuffles, levels 5–9 get 4 and 2, and later levels get 3
		// and 1.
		if(SelLevel0 < 5) {
			HintCount = 5;
			ReshuffleCount =3;
		}
		else if (SelLevel0 < 10) {
			HintCount = 4;
			ReshuffleCount = 2;
		} else {
			HintCount = 3;
			ReshuffleCount = 1;
		}
		ReshuffleEnableFlag = true;
		HintEnableFlag = true;
		
		GuiTitleTextureLoad();
		// Argument order is reshuffles first, then hints.
		GuiTitleHintReshuffleLoad(ReshuffleCount,HintCount);
		GuiDefinePosition();
		
		EnableTouchFlag = false;
		
		CurrentScore = 0;
		GameOverType = 0;
		
		CheckTouchTime1 = 3.0f;
		
		// Makes the first Update begin the intro sequence.
		RunStep = 1000;
	}
	
	void Update() {
		if(CheckRayTime > 0)
		{
			CheckRayTime -= Time.deltaTime;
		}
		
		// A win counts only after the intro has started the run; it jumps to the finish step and
		// skips the rest of this frame.
		if(GameOverType == 0 && StartRunFlag && MakeCube.FinalFlag) {
				GameOverType = 2;
				RunStep = 10000;
				return;
		}
		
		if(KeyBusyTime >= 0){
			KeyBusyTime -= Time.deltaTime;
			
			if(KeyBusyTime < 0){
				
			}
		}
		
		CheckKeyboard();
		
		if(SelMenuFunction > 0)
		{
			switch(SelMenuFunction) {
			// Saves the setting, then returns to the "LevelType2" scene.
			case 100:
				SelMenuFunction = 0;
				
				KeyBusyTime = 0.5f;
				QuitMode = true;
				WriteSetting();
				
				// Quit to menu system
				Application.LoadLevel("LevelType2");

				break;
				
			// A hint is spent and sent to the level object only while any remain; at zero the
			// press merely clears the code.
			case 500:
				SelMenuFunction = 0;
				KeyBusyTime = 0.5f;
				if(HintCount > 0) {
					HintCount--;
					GuiTitleHintReshuffleLoad(ReshuffleCount,HintCount);
					CubeManager.SendMessage("SetHint", 0,SendMessageOptions.DontRequireReceiver);
				}
				break;
				
			case 400:
				SelMenuFunction = 0;
				KeyBusyTime = 0.5f;
				if(ReshuffleCount > 0) {
					ReshuffleCount--;
					GuiTitleHintReshuffleLoad(ReshuffleCount,HintCount);
					CubeManager.SendMessage("SetReshuffle", 0,SendMessageOptions.DontRequireReceiver);
				}
				
				break;
				
			// Starts a 0.3 s zoom-in; each frame of step 201 moves 0.05 closer, stopping near 1.5,
			// so about 18 frames at 60 fps move roughly 0.9. Step 202 has no case, so the zoom
			// stops there until another action replaces the code.
			case 200:
				ZoomingTime = 0.3f;
				SelMenuFunction++;
				KeyBusyTime = 0.2f;
				break;
			case 201:
				if(ProtectCameraFromWallClip.closestDistance1 > 1.5f) {
					ProtectCameraFromWallClip.closestDistance1 -= 0.05f;
				}
				if(ZoomingTime >= 0){
					ZoomingTime -= Time.deltaTime;
					if(ZoomingTime < 0){
			
						SelMenuFunction++;
					}
				}
				break;
			
			
			// Mirror of the zoom-in steps, widening the distance in 0.05 steps up to about 20.
			case 300:
				ZoomingTime = 0.3f;
				SelMenuFunction++;
				KeyBusyTime = 0.2f;
				break;
			case 301:
				if(ProtectCameraFromWallClip.closestDistance1 < 20f) {
					ProtectCameraFromWallClip.closestDistance1 += 0.05f;
				}
				if(ZoomingTime >= 0){
					ZoomingTime -= Time.deltaTime;
					if(ZoomingTime < 0){
			
						SelMenuFunction++;
					}
				}
				break;
			
			case 800:  //Play Again
				SelMenuFunction = 0;
				
				KeyBusyTime = 0.5f;
				QuitMode = true;
				Application.LoadLevel("MainGame");
				
				break;
			// Moves to the next level index; past the page's last level it wraps to 0 and returns
			// to the menu scene instead of reloading the game.
			case 900: //To next
				SelMenuFunction = 0;
				
				KeyBusyTime = 0.5f;
				QuitMode = true;
				
				MenuScript.SelLevel++;
				if(MenuScript.SelLevel >= MenuScript.DefMaxLevel[MenuScript.SelPage] ) {
					MenuScript.SelLevel = 0;
					Debug.Log("GUI Run to menu");
					Application.LoadLevel("LevelType2");
				} else {
					Application.LoadLevel("MainGame");
				}

				break;
			}
		}
		
		// The timer stops once negative, so steps that set -1 leave it parked.
		if(StepCount >= 0) {
			StepCount -= Time.deltaTime;
		}
		
		// The intro runs as follows: 1000 tilts the camera and waits 0.3 s; 1001 builds the level;
		// 1002 raises the tilt for 2 s, then waits 0.4 s; 1006 enables input and starts the clock.
		// Step 1007 matches no case, so the sequence rests there.
		switch(RunStep) {
		case 0:
			StartRunFlag = false;
			RunStep++;
			break;
		case 1:
			RunStep++;
			break;
		
		case 1000:
			Debug.Log("YVAL = " + FreeLookCam.RotYVal);
			FreeLookCam.RotYVal = -2.0f;
			GameOverType = 0;
			StepCount = 0.3f;
			RunStep++;
			break;
		case 1001:
			if(StepCount > 0) break;
			RunStep++;
			
			StepCount = 2f;
			// The receiver name carries the page number, so page 2 calls "StartRandom2" with the
			// level index.
			CubeManager.SendMessage("StartRandom" + MenuScript.SelPage, SelLevel0, SendMessageOptions.DontRequireReceiver);
			break;
		case 1002:
			FreeLookCam.RotYVal += 0.2f;
			if(StepCount > 0) break;
			
			StepCount = 0.4f;
			RunStep = 1006;
			break;
		case 1006:
			if(StepCount > 0) break;
			
			CheckTouchTime1 = -1f;
		
			EnableTouchFlag = true;
			StartRunFlag = true;
			StepCount = -1;
			RunStep++;
			
			
			FreeLookCam.RotYVal = 0;
			break;
		
		// Setting GameOverType to 3 stops the clock in OnGUI and turns on dialog picking. The
		// record is written and read back so that the best-time label shows the new value.
		case 10000:
			Debug.Log(">>Final 10000");
			CreateFinalDialog();
			GameOverType = 3;
			
			StepCount = -1;
			RunStep++;
			WriteRecord(BoxStyle,SelLevel0,CurrentRunTime);
			ReadRecord(BoxStyle,SelLevel0);
			break;
		}
	}
	
	
	/// <summary>
	/// Handles two-finger pinch zoom. Lifting all fingers re-arms a 0.3 s delay and clears the
	/// gesture flags, so each new touch waits before it acts.
	/// </summary>
	private void CheckTouch() {
		float ScrTouchDistanceDx;
		float limit1;
		
		if(Input.touchCount == 0) {
			CheckTouchTime = 0.3f;
			ScrRot = false;
			GetACardFlag = false;
			ScrZoom = false;
		}
		
		if(CheckTouchTime >= 0){
			CheckTouchTime -= Time.deltaTime;
			return;
		}
		if(CheckTouchTime1 >= 0){
			CheckTouchTime1 -= Time.deltaTime;
			return;
		}
		
		if(Input.touchCount == 1) {
			ScrZoom = false;
		}
		else if(Input.touchCount == 2) {
			
			
			ScrRot = false;
			
			ScrTouch0 = Input.GetTouch(0);
            ScrTouch1 = Input.GetTouch(1);

			float touchsDistance0 = Vector3.Distance(ScrTouch0.position, ScrTouch1.position);
			// A new pinch starts from its own distance.
			if(!ScrZoom) {
				ScrTouchDistanceOld = touchsDistance0;
				ScrZoom = true;
			}
			
			// Positive when the fingers spread apart, negative when they pinch together.
			ScrTouchDistanceDx = touchsDistance0 - ScrTouchDistanceOld;
            limit1 = 1.85f;
			// Changes of 1.85 px or less are ignored. A 40 px spread moves the camera 0.2 closer,
			// and a pinch moves it away. The limits are checked before the change, so a large step
			// can pass 1.5 or 20 slightly.
			if(Mathf.Abs(ScrTouchDistanceDx) > limit1) { //Touch Zoom
				
				float Y = ProtectCameraFromWallClip.closestDistance1;
				if(ScrTouchDistanceDx > 0 && Y > 1.5f){
					ProtectCameraFromWallClip.closestDistance1 -= ScrTouchDistanceDx/200;
				}
				if(ScrTouchDistanceDx < 0 && Y < 20.0f){
					ProtectCameraFromWallClip.closestDistance1 -= ScrTouchDistanceDx/200;
				}
				
				// The baseline is reset only after a zoom is applied, so small moves add up until
				// they cross the threshold.
				ScrTouchDistanceOld = touchsDistance0;
				initialTouch0Position = ScrTouch0.position;
				initialTouch1Position = ScrTouch1.position;
		
				
				initialMidPointScreen = (ScrTouch0.position + ScrTouch1.position) / 2.0f;
				
				ScrMove = false;
			}
			
		}
		
	}
	
	/// <summary>
	/// Handles mouse release, wheel zoom and drag rotation.
	/// </summary>
	private void CheckMouse() {
		
		// Releasing after a press opens a 0.25 s lockout before the next pick.
		if(Input.GetMouseButtonUp(0)) {
			if(MouseDownFlag) {
				GetACardFlag=false;
				CheckRayTime = 0.25f;
			}
			MouseDownFlag =false;
			MoveEnableVal = 2.0f;
		}
		
		// The touch delay holds the mouse only while fingers are down; with no touch, CheckTouch
		// re-arms it every frame.
		if (Input.touchCount > 0 && CheckTouchTime >= 0){
			CheckTouchTime -= Time.deltaTime;
			return;
		}
		
		// Each wheel notch moves the camera 0.15, within a range of 2 to 20.
		if(Input.GetAxis("Mouse ScrollWheel") > 0) {
			if(ProtectCameraFromWallClip.closestDistance1 > 2f) {
				ProtectCameraFromWallClip.closestDistance1 -= 0.15f;
			}
			Debug.Log("Mouse > 0  " + ProtectCameraFromWallClip.closestDistance1);
		}
		if(Input.GetAxis("Mouse ScrollWheel") < 0 ) {
			if(ProtectCameraFromWallClip.closestDistance1 < 20f) {
				ProtectCameraFromWallClip.closestDistance1 += 0.15f;
			}
			Debug.Log("Mouse < 0  " + ProtectCameraFromWallClip.closestDistance1);
		}
		
		// While the button is held, the axes times 0.5 drive the camera rotation; otherwise both
		// rotations are zeroed, so the camera stops when the button is released.
		if(MouseDownFlag) {

			float mouseRX = CrossPlatformInputManager.GetAxis("Mouse X");
			float mouseRY = CrossPlatformInputManager.GetAxis("Mouse Y");

			if (Mathf.Abs(mouseRY) > MoveEnableVal) FreeLookCam.RotYVal = mouseRY * 0.5f;   ///<-- Up-Down 
			 if (Mathf.Abs(mouseRX) > MoveEnableVal) FreeLookCam.RotXVal = mouseRX * 0.5f;

			MoveEnableVal = 0.1f; 

		} else {
			FreeLookCam.RotXVal = 0;
			FreeLookCam.RotYVal = 0;
		}
	}

	/// <summary>
	/// Picks a card under the mouse, but not while MakeCube reports BusyTime or RepTime.
	/// </summary>
	private void Checkray(){
		
		if(CheckRayTime >= 0){
			CheckRayTime -= Time.deltaTime;
			return;
		}
		
		if(MakeCube.BusyTime > 0) return;
		if(MakeCube.RepTime > 0) return;
		
		if(Input.GetMouseButtonDown(0))
		{
				GetACardFlag = false;
				MouseDownFlag = true;
				// A press blocks further picks for 1.55 s and delays touch handling for 0.25 s.
				CheckRayTime = 1.55f;
				CheckTouchTime = 0.25f;
				
				_ray = _camPlayer.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(_ray, out _rayhit, _fDistance))
				{
					SelectedScrPos = Input.mousePosition;
					// 누른 대상의 이름이 M으로 시작하면
					string ObjName = _rayhit.collider.gameObject.name;
					// Only objects whose names start with 'M' count as cards; the full name is
					// passed to SeledObject.
					if(ObjName[0] == 'M') {
						GetACardFlag = true;
						
						CubeManager.SendMessage("SeledObject", ObjName, SendMessageOptions.DontRequireReceiver);
					}
				}
		}

	}
	
	
	/// <summary>
	/// Maps hits on the result dialog's buttons to the home, replay and next actions; it does
	/// nothing until CreateFinalDialog has found Menu1Cam.
	/// </summary>
	private void CheckMenuRay() {
		
		if(Input.GetMouseButtonDown(0))
		{
			
			if(Menu1Cam == null) return;
			
			_ray = Menu1Cam.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(_ray, out _rayhit, _fDistance))
			{
				string ObjName = _rayhit.collider.gameObject.name;
				Debug.Log("CheckRayMenu " + ObjName);
				
				if(ObjName == "done_menu") {
					SelMenuFunction = 100;
					KeyBusyTime = 0.75f;
				}
				if(ObjName == "done_again") {
					SelMenuFunction = 800;
					KeyBusyTime = 0.75f;
				}
				if(ObjName == "done_next") {
					SelMenuFunction = 900;
					KeyBusyTime = 0.75f;
				}
			}
		}
	}

	
	/// <summary>
	/// PageUp and PageDown zoom with the same 0.15 step and 2–20 range as the mouse wheel.
	/// </summary>
	void CheckKeyboard() {
		// pc
		if (Input.GetKeyDown(KeyCode.PageUp))
        {
            Debug.Log("Leng =" + ProtectCameraFromWallClip.closestDistance1);
			if(ProtectCameraFromWallClip.closestDistance1 > 2f) {
				ProtectCameraFromWallClip.closestDistance1 -= 0.15f;
			}
        }
		
        if (Input.GetKeyDown(KeyCode.PageDown))
        {
            Debug.Log("Leng =" + ProtectCameraFromWallClip.closestDistance1);
			if(ProtectCameraFromWallClip.closestDistance1 < 20f) {
				ProtectCameraFromWallClip.closestDistance1 += 0.15f;
			}
        }

	}
	
	
	
	//-------------------
	void GuiTitleTextureLoad() {
		
		// Textures come from Resources/Gui; a missing asset leaves that style without a
		// background.
		GuiImageBottom.normal.background = (Texture2D)Resources.Load("Gui/play_bottom");
		
		GuiImageObject[0].normal.background = (Texture2D)Resources.Load("Gui/play_level");
		GuiImageObject[1].normal.background = (Texture2D)Resources.Load("Gui/play_tile");
		GuiImageObject[2].normal.background = (Texture2D)Resources.Load("Gui/play_time");
		GuiImageObject[3].normal.background = (Texture2D)Resources.Load("Gui/play_best");
		GuiPbObject[0].normal.background = (Texture2D)Resources.Load("Gui/pbp_home");
		GuiPbObject[1].normal.background = (Texture2D)Resources.Load("Gui/pbp_zoom_in");
		GuiPbObject[2].normal.background = (Texture2D)Resources.Load("Gui/pbp_zoom_out");

	}
	
	/// <summary>
	/// The count is part of the texture name, so 2 reshuffles load "Gui/pbp_reshuffle2". A
	/// reshuffle count above 5 returns before the hint icon is updated.
	/// </summary>
	void GuiTitleHintReshuffleLoad(int rer,int ret) {
		if(rer < 0) rer = 0;
		if(rer > 5) return;
		GuiPbObject[3].normal.background = (Texture2D)Resources.Load("Gui/pbp_reshuffle"  +  rer);
		
		if(ret < 0) ret = 0;
		if(ret > 5) return;
		GuiPbObject[4].normal.background = (Texture2D)Resources.Load("Gui/pbp_hint"  +  ret);
	}
	
	/// <summary>
	/// On a 1920-wide screen this gives 360×66 header images and 128-pixel square buttons. The left
	/// button column sits at x 10 and the right one at 1782, both starting at 15% of the height and
	/// spaced 160 apart.
	/// </summary>
	void GuiDefinePosition() {
		
		GuiImageBottomWidth = 2048f * ScreenRateX * 1.2f;
		GuiImageBottomHeight = 128f * ScreenRateX * 1.2f;
		GuiImageBottomX = 0;
		GuiImageBottomY =  Screen.height  - GuiImageBottomHeight * 0.65f;
		
		float subY;
		
		float ddtX = 300f * ScreenRateX  *1.2f;
		
		int k;
		for(k=0;k<5;k++) GuiImageWidth[k] = ddtX;

		ddtX = 55f * ScreenRateX * 1.2f;
		for(k=0;k<5;k++) GuiImageHeight[k] = ddtX;
		
		GuiImageStartX[0] = 10f * ScreenRateX;
		GuiImageStartX[1] = GuiImageWidth[0] * 1.1f + 10f * ScreenRateX;
		// Slots 2 and 3 are right-aligned; at 1920 wide they start at x 1154 and 1550.
		GuiImageStartX[2] = Screen.width - GuiImageWidth[0] * 2.1f - 10f * ScreenRateX;
		GuiImageStartX[3] = Screen.width - GuiImageWidth[0]- 10f * ScreenRateX;
		
		GuiImageStartY[0] = 5f * ScreenRateX;
		GuiImageStartY[1] = GuiImageStartY[0];
		GuiImageStartY[2] = GuiImageStartY[0];
		GuiImageStartY[3] = GuiImageStartY[0];
		
		ddtX = 172 * ScreenRateX;
		
		GuiLabelStartX[0] = GuiImageStartX[0] + ddtX;
		ddtX = 162 * ScreenRateX;
		GuiLabelStartX[1] = GuiImageStartX[1] + ddtX;
		ddtX = 172 * ScreenRateX;
		GuiLabelStartX[2] = GuiImageStartX[2] + ddtX;
		GuiLabelStartX[3] = GuiImageStartX[3] + ddtX;
		
		ddtX = 2 * ScreenRateY;
		GuiLabelStartY[0] = GuiImageStartY[0] + ddtX; 
		GuiLabelStartY[1] = GuiImageStartY[1] + ddtX;
		GuiLabelStartY[2] = GuiImageStartY[2] + ddtX;
		GuiLabelStartY[3] = GuiImageStartY[3] + ddtX;
		
		ddtX = 256f*ScreenRateX *0.5f;
		for(k=0;k<5;k++) GuiPbWidth[k] = ddtX;
		ddtX = 256f*ScreenRateX *0.5f;
		for(k=0;k<5;k++) GuiPbHeight[k] = ddtX;
		
		GuiPbStartX[0] = 10f*ScreenRateX;
		GuiPbStartX[1] = GuiPbStartX[0];
		GuiPbStartX[2] = GuiPbStartX[0];
		GuiPbStartX[3] = Screen.width - GuiPbWidth[0] - 10f*ScreenRateX;
		GuiPbStartX[4] = GuiPbStartX[3];
		
		
		// The right-hand buttons 3 and 4 share the rows of left buttons 1 and 2.
		subY = GuiPbHeight[0]*1.25f;
		GuiPbStartY[0] = Screen.height * 0.15f;
		GuiPbStartY[1] = GuiPbStartY[0] + subY;
		GuiPbStartY[2] = GuiPbStartY[0] + subY * 2;
		GuiPbStartY[3] = GuiPbStartY[1];
		GuiPbStartY[4] = GuiPbStartY[2];
	}


	/// <summary>
	/// Draws the bottom strip, then the four header images, with labels for level, card counts,
	/// elapsed time and best time.
	/// </summary>
	void GuiShow() {
		
		GUI.Button(new Rect(GuiImageBottomX, GuiImageBottomY, GuiImageBottomWidth, GuiImageBottomHeight), "", GuiImageBottom);
		
		for(int k=0;k<4;k++) 
			GUI.Button(new Rect(GuiImageStartX[k], GuiImageStartY[k], GuiImageWidth[k], GuiImageHeight[k]), "", GuiImageObject[k]);
		
		GUI.Label(new Rect(GuiLabelStartX[0], GuiLabelStartY[0], 100, 150),  LevelName, smallFont);
		
		// Shown as "CardAmount#enPairAmount" from MakeCube.
		GUI.Label(new Rect(GuiLabelStartX[1], GuiLabelStartY[1], 100, 150),  MakeCube.CardAmount + "#" + MakeCube.enPairAmount, smallFont);
		
		GUI.Label(new Rect(GuiLabelStartX[2], GuiLabelStartY[2], 100, 150),  CurrentRunTimeStr, smallFont);
		GUI.Label(new Rect(GuiLabelStartX[3], GuiLabelStartY[3], 100, 150),  RecordTimeString, smallFont);
		
	}
	
	
	/// <summary>
	/// Button k queues code (k+1) × 100: home, zoom in, zoom out, reshuffle, then hint. It returns
	/// the pressed index or -1, and OnGUI ignores the result.
	/// </summary>
	int GuiPbShowProc() {
		for(int k=0;k<5;k++) 
			if(GUI.Button(new Rect(GuiPbStartX[k], GuiPbStartY[k], GuiPbWidth[k], GuiPbHeight[k]), "", GuiPbObject[k])) {
				if(KeyBusyTime < 0) {
					SelMenuFunction = (k+1) * 100;
					KeyBusyTime = 0.02f ;
					return k;
				}
			}
		return -1;
	}
	/// <summary>
	/// Spawns the dialog prefab at (100, 200, 200) and then looks up the scene object "Menu1Camera"
	/// for CheckMenuRay.
	/// </summary>
	void CreateFinalDialog()
	{
		
		
		Vector3 pos = new Vector3(100,200,200);
		

		Object finalDialogPrefab = Resources.Load("Dialog/FinalDialog1");
		

		quatAng.eulerAngles = new Vector3(0,0,0);
		FinalDialog = Instantiate(finalDialogPrefab, pos, Quaternion.identity) as GameObject;
		 
		Menu1Cam = GameObject.Find("Menu1Camera").GetComponent<Camera>();
		
		Debug.Log("Menu1Camera = " + Menu1Cam);
		
	}
	
	/// <summary>
	/// OnGUI draws the HUD, handles buttons, polls input once enabled, and updates the clock text.
	/// </summary>
	void OnGUI() {
		
		GUI.skin = skin;
		
		GuiShow();
		// Until the run starts, the start time tracks the present moment, so the clock reads 00:00
		// when play begins.
		if(StartRunFlag == false) {
			StartRunTime = Time.time;
		}
		
		GuiPbShowProc();
		
		if(EnableTouchFlag) {
			Checkray();
			
			CheckMouse();
			
			CheckTouch();
			
			if(GameOverType != 0) CheckMenuRay();


		}
		
		/// <summary>
		/// 메뉴창 띄었을 때, 타이머는 오류 발생시키므로 차단해주기
		/// </summary>
		
		if (GameOverType == 0){
			
			// Elapsed time is taken only below 6000 s. Hours fold into minutes, so 3725 s shows as
			// "62:05".
			float RunTimeTemp = Time.time - StartRunTime;
			if(RunTimeTemp < 6000) CurrentRunTime = RunTimeTemp;
			
			System.TimeSpan span = System.TimeSpan.FromSeconds(CurrentRunTime);
			CurrentRunTimeStr = string.Format("{0:D2}:{1:D2}",span.Hours * 60 + span.Minutes , span.Seconds);
			
		}
		
		GUI.Label(new Rect(GuiBottomStartX, GuiBottomStartY, GuiBottomWidth, GuiBottomHeight), "", gsBottomBar);
		
		if(GameOverType != 0) {
		if(GUI.Button(new Rect(Screen.width/2 - GuiPlayWidth /2, Screen.height/2.15f - GuiPlayWidth /2, GuiPlayWidth, GuiPlayWidth), "", gsPlay)) {
			Debug.Log("GUI Play");

			SelMenuFunction = 1;
			KeyBusyTime = 0.75f;

			return;

		}
		}

	}
	
	/// <summary>
	/// A missing key reads as 0.
	/// </summary>
	void ReadSetting() {
		PanelPosIndex = PlayerPrefs.GetInt("PanelPosIndex");
	}
	
	void WriteSetting() {
		if(PanelPosIndex > 0) PanelPosIndex = 0;
		PlayerPrefs.SetInt("PanelPosIndex", PanelPosIndex);
	}
	
	/// <summary>
	/// The keys combine style and level, for example "RecordTimeC1_4". A stored time under 5 s,
	/// including a missing key's 0, counts as no record and gives empty strings.
	/// </summary>
	void ReadRecord(int ret,int rel) {
		string st;
		st = "RecordTimeC" + ret  + "_" + rel;
		RecordTime = PlayerPrefs.GetFloat( st );
		if(RecordTime < 5f) RecordTime = 0f;
		
		st = "RecordCountC" + ret  + "_" + rel;
		RecordCount = PlayerPrefs.GetInt( st );
		
		if(RecordTime >= 5f) {
			System.TimeSpan span = System.TimeSpan.FromSeconds(RecordTime);
			RecordTimeString = string.Format("{0:D2}:{1:D2}",span.Hours * 60 + span.Minutes , span.Seconds);
			
			RecordCountString = "" + RecordCount;
		} else {
			RecordTimeString = "";
			RecordCountString = "";
		}
		
		
		
		Debug.Log("Read c " + rel + " " + RecordTimeString + " " + RecordCount);
	}
	/// <summary>
	/// Runs under 5 s are not saved. The time is stored when there is no valid earlier record or
	/// the new run is faster. The play count goes up by one each time, up to 999999.
	/// </summary>
	void WriteRecord(int ret,int rel,float val) {
		string st;
		if(val < 5f) return;
		st = "RecordTimeC" + ret  + "_" + rel;
		
		float rtt = PlayerPrefs.GetFloat( st );
		if(rtt < 5f || val < rtt) {
			PlayerPrefs.SetFloat("RecordTimeC" + ret  + "_" + rel, val);
		}
		
		st = "RecordCountC" + ret  + "_" + rel;
		
		int prn = PlayerPrefs.GetInt( st );
		if(prn < 999999) {
			prn++;
			PlayerPrefs.SetInt(st, prn);
		}

		
		Debug.Log("Write c " + rel + " " + val + " " + st);

	}

}
