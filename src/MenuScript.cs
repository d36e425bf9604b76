/*
 * Runs the main menu. Start scales by screen width, picks the logo that suits the aspect ratio,
 * restores the saved style from PlayerPrefs, shows its button and checks the network. The button
 * handlers act only while MainPage is 0 and BusyTime has expired. Play stores the choice in static
 * fields, which outlive the scene load, and then loads "LevelType2". OnGUI draws an ad button and
 * closes the help dialog on a click. Update counts down the timers, runs delayed actions and quits
 * on Escape.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour 
{
	public static int RunStep = 0;
	
	public static int BoxStyle;		//0: mjbox , 1:fruit

	public static int SelPage;
	public static int[] RunMaxSubLevel = new int[2]{0,0};
	public static int DefMaxLevelAll = 120;
	public static int[] DefMaxLevel = {40,40,40};
	
	GameObject manager; 
	GameObject managerMenu; 
	
	private string Language;
	private float RateWH;
	GUIStyle gs99 = new GUIStyle();
	
	private float Scale = 0.75f;
	private float ButtonScale = 0.15f;

	private float DevScale = 1.0f;
	private float Scale2 = 1.0f;
	private float _fDistance = 2000.0f;
	
	private int SelPbIdx = 0;
	private float SelPbTime = 0;
	private float RunFunWaitTime;
	
	GameObject[] MenuStyleObject = new GameObject[2];
	
	public Camera _camPlayer;
	private Ray _ray;	
	private RaycastHit _rayhit;
	private float CheckRayTime;
	
	GameObject DialogHelpObject; 
	Vector3 TextPos = Vector3.zero;
	
	GameObject DialogLogoObject_1920; 
	GameObject DialogLogoObject_1024; 
	
	Texture2D texture2DWeb;

	bool MyAdsLoadFlag = false;
	bool ShowMyAdsFlag = false;
	string MyAdsUrl;
	float MyAdsWidth;
	float MyAdsHeight;
	float MyAdsStartX;
	float MyAdsStartY;

	bool KeyPressFlag = false;
	float KeyPressTime = 0;
	float KeyBusyTime;
	
	
	bool QuitMode = false;
	/// <summary>
	/// 0 means the main menu accepts buttons; 4 means the help dialog is open.
	/// </summary>
	public static int MainPage = 0;
	int SelFunction = 0;
	bool TouchMoveModeFlag = false;

	int SelMenuFunction;
	int RankAccountEnable = 0;

	Quaternion quatAng;

	private float GuiBusyCount = 0;
	private float StepCount;
	
	public static bool InternetExistFlag;
	
	public static int SelModernMode=0;
	public static int SelLevel=0;
	public static int SelPageMax=0;
	public static int SelStyle=0;

	private float BusyTime;
	GameObject DialogAdObject;
	GameObject DialogAdYes;
	GameObject DialogAdNo;
	bool AdPbEnableFlag;
	int RandomVal;
	
	void Awake()
	{
	}
	// Use this for initialization
	void Start () 
	{
		// For example, a 1080-pixel-wide screen gives 1.5, which turns Scale 0.75 into 1.125.
		DevScale = Screen.width/720f;
		
		Scale *= DevScale;
		Scale2 *= DevScale;
		RateWH = (float)Screen.width/Screen.height;
		
		Language = StartScript.Language;
		Debug.Log("Lang = "+Language);
		
		InitMenuStyle();
		
		DialogHelpObject = GameObject.Find("MainMenuDialog/HelpDialog");

		DialogLogoObject_1920 = GameObject.Find("MainMenuDialog/logo_1920");
		DialogLogoObject_1024 = GameObject.Find("MainMenuDialog/logo_1024");
		// A 1024x768 screen has a ratio of 1.33 and gets the 1024 logo; 1920x1080 has 1.78 and
		// gets the 1920 logo.
		if(RateWH < 1.51f)
		{
			DialogLogoObject_1024.SetActive(true);
			DialogLogoObject_1920.SetActive(false);
		}
		else
		{
			DialogLogoObject_1024.SetActive(false);
			DialogLogoObject_1920.SetActive(true);
		}
		
		DialogHelpObject.SetActive(false);

		GuiBusyCount = 0;

		QuitMode = false;
		
		ReadSetting();
		SetMenuStyle();
		
		SelLevel = 0;
		SelPage = 0;
		
		SelFunction = 0;
		MainPage = 0;
		StepCount = 0.1f;
		
		MyAdsLoadFlag = false;
		
		//判斷網路是否已開啟
		InternetExistFlag = false;
		// Only LAN reachability sets the flag; a carrier data connection leaves it false.
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			InternetExistFlag = true;
		}
		
		StartScript.InterstitialReloadFlag = true;
		
		RunStep = 0;
	}
	
	/// <summary>
	/// The same index becomes both SelPage and BoxStyle (0 mahjong, 1 fruit) before the scene
	/// changes.
	/// </summary>
	void GotoLevel(int ret)
	{
		StartScript.BannerViewReloadFlag = true;
		
		SelPage = ret;
		BoxStyle = ret;
		
		print("Goto LevelRandom");
		
		Application.LoadLevel("LevelType2");
	}

	// Update is called once per frame
	void Update () 
	{
		if(BusyTime > 0)
		{
			BusyTime -= Time.deltaTime;
		}
		
		if(CheckRayTime > 0)
		{
			CheckRayTime -= Time.deltaTime;
		}
		
		RunFunProc();
		
		// The ad button in OnGUI sets 90; it is handled here on the next Update and cleared, so
		// the URL opens once.
		switch(SelFunction)
		{
			//.... go to url
			case 90:
			StepCount = 0.3f;
			SelFunction = 0;
			Application.OpenURL(MyAdsUrl);
			break;
		}
		
		if(StepCount >= 0)
		{
			StepCount -= Time.deltaTime;
		}
		
		// Start resets RunStep to 0; the first frame enables ad display and advances it, so this
		// runs once per menu visit.
		switch(RunStep)
		{
			case 0:
				ShowMyAdsFlag = true;
				MainPage = 0;
				RunStep++;
			break;
		}
		

		if(KeyBusyTime >= 0)
		{
			KeyBusyTime -= Time.deltaTime;
		}

		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Fires once, when RunFunWaitTime crosses zero, and dispatches on SelPbIdx. 1 and 2 load the
	/// game with style 0 or 1; 8 opens help and clears SelPbIdx.
	/// </summary>
	void RunFunProc()
	{
		if(RunFunWaitTime > 0)
		{
			RunFunWaitTime -= Time.deltaTime;
			
			if(RunFunWaitTime <= 0)
			{
				switch(SelPbIdx)
				{
					case 1://go to Game
						GotoLevel(0);
					break;
					
					case 2://go to Game
						GotoLevel(1);
					break;
					
					case 8:	//help 
						SelPbIdx = 0;
						MainPage = 4;	//set menu with HelpDialog
						DialogHelpObject.SetActive(true);
					break;
				}
			}
		}
	}
		
	//按下 L box
	public void OnButton_Play(int idx)
	{
		// Blocks input while the help dialog is open or during the delay after it closes.
		if(MainPage != 0)
		{
			return;
		}
		
		if(BusyTime > 0)
		{
			return;
		}
		
		GotoLevel(idx);
	}
	
	//按下 Help 
	public void OnButton_Help()
	{
		if(MainPage != 0)
		{
			return;
		}
		
		if(BusyTime > 0)
		{
			return;
		}

		SelPbIdx = 0;
		MainPage = 4;	//set menu with HelpDialog
		DialogHelpObject.SetActive(true);
	}
	
	//按下 style 
	public void OnButton_Style(int idx)
	{
		if(MainPage != 0)
		{
			return;
		}
		
		if(BusyTime > 0)
		{
			return;
		}
		
		SelStyle = idx;
		SetMenuStyle();
		
		// Saved at once, so ReadSetting restores it at the next Start.
		WriteSetting();
	}
	
	void InitMenuStyle()
	{
		MenuStyleObject[0] = GameObject.Find("MainMenuDialog/pb_mahjong");
		MenuStyleObject[1] = GameObject.Find("MainMenuDialog/pb_fruit");
	}
	
	void SetMenuStyle()
	{
		if(SelStyle == 0)
		{
			MenuStyleObject[0].SetActive(true);
			MenuStyleObject[1].SetActive(false);
		}
		else
		{
			MenuStyleObject[1].SetActive(true);
			MenuStyleObject[0].SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Runs from OnGUI. Any left click while help is shown closes it. The 0.75-second BusyTime then
	/// makes the handlers reject input, so that click does not also press a menu button.
	/// </summary>
	void Checkray()
	{
		if(CheckRayTime > 0)
		{
			return;
		}
		
		if(Input.GetMouseButtonDown(0) && (MainPage == 4))
		{
			print("Checkray DialogHelpObject");
			DialogHelpObject.SetActive(false);
			MainPage = 0;
			BusyTime = 0.75f;
		}
	}
	
	void OnGUI()
	{
		if(MainPage == 0)
		{
			if(MyAdsLoadFlag)
			{
				if(ShowMyAdsFlag)
				{
					// Uses an empty label and the unstyled gs99, so only the ad's screen area
					// responds.
					if(GUI.Button(new Rect(MyAdsStartX,MyAdsStartY,MyAdsWidth,MyAdsHeight),"",gs99))
					{
						print("Loadurl");
						StepCount = 0.5f;
						SelFunction = 90;
						return;
					}
				}
			}
		}
		
		Checkray();
	} 

	void WriteSetting()
	{
		string v1 = "SelStyle";
		PlayerPrefs.SetInt(v1, SelStyle);
	}
	
	void ReadSetting()
	{
		string v1 = "SelStyle";
		// GetInt returns 0 when the key is absent, so a first run shows style 0.
		SelStyle = PlayerPrefs.GetInt(v1);
	}
	
	void WriteRecord_AdsWorkFlag(int val)
	{
		// Stores the value under the "AdsWorkFlag" key in PlayerPrefs.
		string v1 = "AdsWorkFlag";
		PlayerPrefs.SetInt(v1, val);
	}
}
