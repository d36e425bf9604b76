/*
 * Runs a level-select screen for one page of levels. Awake copies the page and level choice from
 * MenuScript, and Start scales to a 720-pixel-wide reference, measures the camera's world borders
 * and creates the SubLevelType2Dialog prefab that draws the level cells. Update drives a RunStep
 * state machine: it loads saved records, then asks the dialog to build cells, and rebuilds them
 * when a button changes SelLevel. OnGUI writes the title and best record to the UI text each frame
 * and checks whether a click in the preview area should load MainGame.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

// 레벨 2차원.
public class LevelType2Script : MonoBehaviour {

	private float KeyBusyTime;
	private float FrameWidth;
	private float FrameHeight;

	/// <summary>
	/// Step of the Update state machine; the arrow buttons jump it to 4000 or 5000 and the home
	/// button to 9900.
	/// </summary>
	public static int RunStep;
	/// <summary>
	/// ReadRecord fills indices 0 to 99 for the current page, and OnGUI reads them by SelLevel.
	/// </summary>
	public static float[] RecordTime = new float[250];
	public static int[] RecordCount = new int[250];

	//랭킹.
	private int RankAccountEnable;

	private bool QuitMode;
	private Quaternion quatAng;
	private GUIStyle smallFont;

	private float StepCount;

	private bool InternetExistFlag;
	private GameObject LightObject;
	private Vector3 LightObjectPos0;
	private Vector3 LightObjectPos1;

	private int SelPbIdx;
	private float SelPbTime;

	private float RunFunWaitTime;
	
	// 화면의 버튼 시간 재기(0.3)
	private float BusyTime;

	// 카메라 오브젝트 설정
    public Camera _camPlayer;
    
	private Ray _ray;
    private RaycastHit _rayhit;
	
	// 레이 체크 시간
	private float CheckRayTime; 
	/// <summary>
	/// World X of the left and right screen edges, set in Start; GetTouchObjXY maps CamRect
	/// viewport fractions onto this span.
	/// </summary>
	float LeftBorder;
	float RightBorder;
	private float Scale = 0.75f;
	private float ButtonScale = 0.15f;
	private float DevScale = 1;
	private float Scale2 = 1;

	private float GuiLabelStartX1;
	private float GuiLabelStartY;
	private int DefMaxX = 4;
	private int DefMaxY = 3;
	private Vector3 TextPos = Vector3.zero;
	/// <summary>
	/// Because this stays 1, GetTouchObjXY tests only CamRect[0].
	/// </summary>
	private int LCamPosMax = 1;
	private Camera[] LCamManager = new Camera[10];
	private Rect[] CamRect = new Rect[10];

	// 테두리 박스 size.
	private Rect CamRect0 = new Rect(0.2f, 0.35f, 0.6f, 0.5f);
	private Rect CamRect1 = new Rect(0.375f, 0.3f, 0.25f, 0.5f);
	private Rect CamRect2 = new Rect(0.65f, 0.3f, 0.25f, 0.5f);
	private float _fDistance = 2000;
	/// <summary>
	/// World Y band in which a click counts as a hit on the level area.
	/// </summary>
	private float CamRangeY0 = -2.5f;
	private float CamRangeY1 = 3;
	// Title명.
	private string TitleName;
	private Camera[] SubCamera = new Camera[10];
	private Vector3[] SubCameraPos = new Vector3[10];
	private bool[] MoveStartFlag = new bool[10];
	// Message text.
	private Text UiMessage;

	private GameObject DialogLevel;
	private int SelPage;
	private int SelLevel;
	private int SelLevel1;
	private int BoxStyle;

	/// <summary>
	/// SelLevel1 is the one-based number shown in the title.
	/// </summary>
	void Awake () {
		BoxStyle = MenuScript.BoxStyle;
		SelPage = MenuScript.SelPage;
		SelLevel = MenuScript.SelLevel;
		SelLevel1 = SelLevel + 1;
	}

	// Use this for initialization
	void Start () {

		// Example: a 1080-pixel-wide screen gives DevScale 1.5, so Scale becomes 1.125 and the
		// font size becomes 78.
		DevScale = (float)Screen.width / 720;

		Scale *= DevScale;
		Scale2 *= DevScale;
		FrameWidth = 1.5f;
		FrameHeight = 0.75f;
		
		smallFont = new GUIStyle();
		smallFont.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 0.75f);
		smallFont.fontSize = (int)(52 * DevScale);

		LightObject = GameObject.Find("DynamicLight");
		LightObjectPos0 = LightObject.transform.position;
		LightObjectPos1 = LightObjectPos0;
		LightObjectPos1.x += 11;

		// The z difference puts the viewport-to-world conversion at this object's depth, so the
		// borders match the plane it sits in.
		float dist = (transform.position - Camera.main.transform.position).z;
		LeftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).x;
		RightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, dist)).x;

		InternetExistFlag = MenuScript.InternetExistFlag;
		QuitMode = false;

		InitPanel();

		StepCount = 0.1f;
        
        CamRect[0] = CamRect0;
        CamRect[1] = CamRect1;
        CamRect[2] = CamRect2;
        
		// The dialog is created off-screen. DontRequireReceiver keeps SendMessage from logging an
		// error when no method matches.
		Vector3 pos = new Vector3(-100, -100, 100);
		GameObject obj = Resources.Load("Level/SubLevelType2Dialog") as GameObject;
		quatAng.eulerAngles = new Vector3(0, 0, 0);
		DialogLevel = Instantiate(obj, pos, quatAng) as GameObject;
		quatAng.eulerAngles = new Vector3(0, 0, 0);
		DialogLevel.name = "SubLevelDialog0";

		DialogLevel.SendMessage("SetCamPos", CamRect0, SendMessageOptions.DontRequireReceiver);

		TitleName = "Level";
		
		// Starting at 1000 makes the first Update read the records before any cells are built.
		RunStep = 1000;		
	}

	/// <summary>
	/// Only the level index reaches the dialog, which builds the cells itself.
	/// </summary>
	void CreateAllCube(int page, int rel){
		DialogLevel.SendMessage("CreateLevelCell", rel, SendMessageOptions.DontRequireReceiver);
	}

	void RemoveAllCube(){
		DialogLevel.SendMessage("RemoveCube", 0, SendMessageOptions.DontRequireReceiver);
	}

	// Update is called once per frame
	void Update () {
		if(CheckRayTime > 0) CheckRayTime -= Time.deltaTime;
		if(BusyTime > 0) BusyTime -= Time.deltaTime;

		if(StepCount >= 0) StepCount -= Time.deltaTime;

		switch(RunStep) {
		case 0:
			RunStep++;
			break;

		// Records are read first, then StepCount delays cell creation by 0.1 s.
		case 1000:	//.........각종 레벨에 필요한 blocy 만들기.
			ReadRecord(SelPage);
            StepCount = 0.1f;
			RunStep++;
			break;

		// After creating cells the step becomes 1002, which no case handles, so the machine idles
		// until a button sets a new step.
		case 1001:
			if(StepCount > 0) break;
			RunStep++;
		    Debug.Log("Start 1001  SelLevel = " + SelLevel);
			CreateAllCube(SelPage, SelLevel);
			StepCount = 1;
			break;

		// Old cells are removed before the new level's cells are built; the step then moves to
		// 4001 and idles.
		case 4000:
			RemoveAllCube();
			CreateAllCube(SelPage, SelLevel);
			RunStep++;
			break;

		case 5000:
			RemoveAllCube();
			CreateAllCube(SelPage, SelLevel);
			RunStep++;
			break;

		case 9900:
			RunStep = 9999;
			QuitMode = true;
			Application.LoadLevel("Menu");
			break;

		case 11000:
			StepCount = 0.5f;
			RunStep++;
			break;
		}

		if(KeyBusyTime >= 0) {
			KeyBusyTime -= Time.deltaTime;
		}

		// Escape loads the menu at once, without passing through step 9900.
		if(Input.GetKeyDown(KeyCode.Escape)) {
            Application.LoadLevel("Menu");
		}
	}

	/// <summary>
	/// Keys take the form RecordTimeC{page}_{index}; for example, page 2, level 5 reads
	/// RecordTimeC2_5. Values of zero or below are stored as 0.
	/// </summary>
	void ReadRecord(int ret){
		int k;
        string tstr;
		for(k = 0; k < 100; k++){
            tstr = "RecordTimeC"+ret+"_"+k;
            RecordTime[k] = PlayerPrefs.GetFloat(tstr);
			if(RecordTime[k] <= 0) RecordTime[k] = 0;
            tstr = "RecordCountC" + ret + "_" + k;
            RecordCount[k] = PlayerPrefs.GetInt(tstr);
			if(RecordCount[k] <= 0) RecordCount[k] = 0;
		}
	}

	/// <summary>
	/// Example: with borders -5 and 5, CamRect0 (x 0.2, width 0.6) accepts x from -3 to 3 and y
	/// from -2.5 to 3. It returns a one-based rect index, or -1 on a miss.
	/// </summary>
	int GetTouchObjXY(float thx, float thy){
		int i;
		float f;
		float fl = RightBorder - LeftBorder;
		for(i = 0; i < LCamPosMax; i++){
			f = LeftBorder + fl * CamRect[i].x;
			if(thx < f) continue;
			f = LeftBorder + fl * (CamRect[i].x + CamRect[i].width);
			if(thx > f) continue;
			if(thy < CamRangeY0) continue;
			if(thy > CamRangeY1) continue;
			return i + 1;
		}
		return -1;
	}

	/// <summary>
	/// Called from OnGUI. A hit stores SelLevel in MenuScript, flags the interstitial and blocks
	/// further hits for 1 s before MainGame loads.
	/// </summary>
	void Checkray(){
		if(CheckRayTime > 0) return;
		if(Input.GetMouseButtonDown(0)){
			Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			int i = GetTouchObjXY(p.x, p.y);
			if(i >= 1){
                MenuScript.SelLevel = SelLevel;
                Debug.Log("LoadLevel MainGame  " + SelLevel); 
				CheckRayTime = 1.0f;
                StartScript.InterstitialShowFlag = true;
				Application.LoadLevel("MainGame");
				return;
			}
		}
	}

	void InitPanel(){
		GameObject obj = GameObject.Find("UiPanel/Message");
		UiMessage = obj.GetComponent<Text>();
		UiMessage.text = string.Empty;
	}

	/// <summary>
	/// BusyTime ignores repeat presses for 0.3 s. The same 0.3 s on CheckRayTime stops the button
	/// click from also counting as a tap on the level area.
	/// </summary>
	public void OnButtonHome () {
		if(BusyTime > 0) return;
		BusyTime = 0.3f;
		CheckRayTime = 0.3f;
		RunStep = 9900; 
	}

    /// <summary>
    /// Stepping back from level 0 wraps to the page's last level, DefMaxLevel[SelPage] - 1.
    /// </summary>
    public void OnButtonLeft() {
		if(BusyTime > 0) return;
		BusyTime = 0.3f;
        CheckRayTime = 0.3f;
        if (SelLevel > 0)
            SelLevel --;
        else
            SelLevel = MenuScript.DefMaxLevel[SelPage] - 1;
        MenuScript.SelLevel = SelLevel;
        SelLevel1 = SelLevel + 1;
		RunStep = 4000; 
	}

    /// <summary>
    /// Clamps at 0: 15 becomes 5, and 10 becomes 0. When the level is unchanged it returns without
    /// a rebuild, though BusyTime is already set.
    /// </summary>
    public void OnButtonFastLeft() {
		if(BusyTime > 0) return;
		BusyTime = 0.3f;
		int n = SelLevel;
        CheckRayTime = 0.3f;
        if (SelLevel > 10)
            SelLevel -= 10;
        else
            SelLevel = 0;
		if(n == SelLevel) return;
        MenuScript.SelLevel = SelLevel;
        SelLevel1 = SelLevel + 1;
		RunStep = 4000; 
	}

    /// <summary>
    /// Stepping past the last level wraps to 0.
    /// </summary>
    public void OnButtonRight() {
		if(BusyTime > 0) return;
		BusyTime = 0.3f;
        CheckRayTime = 0.3f;
        if (SelLevel < MenuScript.DefMaxLevel[SelPage] - 1)
            SelLevel++;
        else
            SelLevel = 0;
        MenuScript.SelLevel = SelLevel;
        SelLevel1 = SelLevel + 1;
		RunStep = 5000; 
	}

    /// <summary>
    /// With DefMaxLevel 40: 28 becomes 38, while 29 and 35 clamp to 39. At 39 nothing changes, so
    /// it returns early.
    /// </summary>
    public void OnButtonFastRight() {
		if(BusyTime > 0) return;
		BusyTime = 0.3f;
		int n = SelLevel;
        CheckRayTime = 0.3f;

        if (SelLevel < MenuScript.DefMaxLevel[SelPage] - 11)
            SelLevel += 10;
        else
            SelLevel = MenuScript.DefMaxLevel[SelPage] - 1;
		if(n == SelLevel) return;
        MenuScript.SelLevel = SelLevel;
        SelLevel1 = SelLevel + 1;
		RunStep = 5000; 
	}

	/// <summary>
	/// A best time shows only when the record is at least 5 s, and hours fold into minutes, so 3725
	/// s shows as 62:05. The number is SelPage * 40 + SelLevel1, so page 1, index 4 shows Level:45.
	/// </summary>
	void OnGUI() {
		string tstr;
		if(RecordTime[SelLevel] >= 5){
			string rstr;
			TimeSpan t = TimeSpan.FromSeconds(RecordTime[SelLevel]);
			rstr = string.Format ("{0:D2}:{1:D2}",
						t.Hours * 60 + t.Minutes, 
					    t.Seconds);
			tstr = TitleName + ":" + (SelPage * 40 + SelLevel1) + "   Best:" + rstr + " (" + RecordCount[SelLevel] + ")";
		}
		else tstr = TitleName + ":" + (SelPage * 40 + SelLevel1);
		if(UiMessage != null) UiMessage.text = tstr;
		Checkray();
	}
}
