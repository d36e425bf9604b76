/*
 * Draws an immediate-mode in-game HUD with a right-hand column of item buttons over a clickable
 * panel, and a left panel of five labels for level, card counts, run time and records. Start
 * stores screen scale factors and resets the shared selection, then InitGui computes every
 * rectangle once in pixels from the screen size. OnGUI reuses those cached rectangles on every GUI
 * event. Clicks are reported only by writing the static SelItemIndex, and a click is recorded only
 * while that value is negative.
 */
using UnityEngine;
using System;

public class GuiClassicScript : MonoBehaviour
{
	private const int MaxGUIItem = 10;
	private int GsItemLength;
	public GUIStyle[] GsItem = new GUIStyle[MaxGUIItem];
	public GUISkin skin;
	public Texture2D myGUI_Panel;
	public Texture2D myGUI_LeftPanel;
	private float GuiPanelStartX;
	private float GuiPanelStartY;
	private float GuiPanelWidth;
	private float GuiPanelHeight;
	
	private float GuiLeftPanelWidth;
	private float GuiLeftPanelHeight;
	private float GuiLeftPanelStartX;
	private float GuiLeftPanelStartY;
	
	private float GuiTitleStartX;
	private float GuiTitleStartY;
	private float GuiTitleWidth;
	private float GuiTitleHeight;
	
	private float GuiBottomStartX;
	private float GuiBottomStartY;
	private float GuiBottomWidth;
	private float GuiBottomHeight;
	
	private float[] GsItemStartX = new float[MaxGUIItem];
	private float[] GsItemStartY = new float[MaxGUIItem];
	private float[] GsItemWidth = new float[MaxGUIItem];
	private float[] GsItemHeight = new float[MaxGUIItem];
	
	private float[] GuiLabelStartX = new float[10];
	private float[] GuiLabelStartY = new float[10];
	
	private float RateWH;
	private GUIStyle smallFont;
	
 	private GUIStyle gsPanel = new GUIStyle();
 	private GUIStyle gsLeftPanel = new GUIStyle();
	
	private float DevScale = 1.0f;
	private float DevVScale = 1.0f;
	
	public static int SelItemIndex;
	public static bool[] SelItemVisibleFlag = new bool[MaxGUIItem];
	private int SelLevel1;
	
	// Use this for initialization
	void Start ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		RateWH = Screen.width * 1.0f / Screen.height;
		
		// Scale factors relative to a 1920x1080 layout; on a 1280-wide screen DevScale is 0.667,
		// so the 42-pixel font becomes 28.
		DevScale = Screen.width / 1920.0f;
		DevVScale = Screen.height / 1080.0f;
		// The label shows the level counted from one.
		SelLevel1 = MenuScript.SelLevel+1;
		
		Debug.Log("RateWH=" + RateWH);
		// Every item loop is bounded by this inspector-set array length.
		GsItemLength = GsItem.Length;
		
		// A value of -1 means no click is pending.
		SelItemIndex = -1;
		
		InitGui();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	
	private void InitGui()
	{
		Vector3 temp = transform.position - Camera.main.transform.position;
		float distance = temp.z;
		
		float Left = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;
		float Right = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;
		
		Debug.Log("RightBorder  " + Left + "  " + Right);
		
		gsPanel.normal.background = myGUI_Panel;
		gsLeftPanel.normal.background = myGUI_LeftPanel;
		
		smallFont = new GUIStyle();
		smallFont.normal.textColor = new Color(1f, 1f, 1f, 0.75f);
		smallFont.fontSize = (int)(42 * DevScale);
		
		GuiPanelWidth = Screen.width / 10f;
		// Keeps the panel texture's 210:765 aspect; a 1920-wide screen gives width 192 and height
		// about 699.
		GuiPanelHeight = GuiPanelWidth * 765 / 210;
		GuiPanelStartX = Screen.width - GuiPanelWidth;
		// Centres the panel vertically against the right screen edge.
		GuiPanelStartY = (Screen.height - GuiPanelHeight) * 0.5F;
		
		GuiLeftPanelWidth = Screen.width / 10.5f;
		GuiLeftPanelHeight = GuiLeftPanelWidth * 615 / 200 * 0.9f;
		GuiLeftPanelStartX = 10 * DevScale;
		// Places a quarter of the free vertical space above the left panel.
		GuiLeftPanelStartY = (Screen.height - GuiLeftPanelHeight) * 0.25F;
		
		for (int i = 0; i < GsItemLength; i++)
		{
			GsItemWidth[i] = Screen.width / 19.5f;
			GsItemHeight[i] = GsItemWidth[i] * 171 / 171;
			// Centres each item horizontally within the right panel's width.
			GsItemStartX[i] = Screen.width - (GsItemWidth[i] + (GuiPanelWidth - GsItemWidth[i]) * 0.5f);
			// Items are spaced 1.5 item heights apart; at 1920 wide each is about 98 pixels, so
			// the step is about 148.
			GsItemStartY[i] = GuiPanelStartY + 40 * DevVScale + GsItemHeight[i] * 1.5f * i;
		}
		
		for (int i = 0; i < 5; i++)
		{
			GuiLabelStartX[i] = GuiLeftPanelStartX + 10 * DevScale;
			// The five labels sit 106 scaled pixels apart down the left panel.
			GuiLabelStartY[i] = GuiLeftPanelStartY + 35 * DevScale + 106 * i * DevScale;
		}
	}
	
	void OnGUI()
	{
		GUI.skin = skin;
		
		for (int i = 0; i < GsItemLength; i++)
		{
			if (GsItem[i] != null)
			{
				bool visible = true;
				// The item at index 2 is hidden when no hints remain, and the item at index 1 when
				// no reshuffles remain.
				if (i == 2 && PlayScript.HintCount == 0)
				{
					visible = false;
				}
				if (i == 1 && PlayScript.ReshuffleCount == 0)
				{
					visible = false;
				}
				if ( visible && GUI.Button(new Rect(GsItemStartX[i], GsItemStartY[i], GsItemWidth[i], GsItemHeight[i]), String.Empty, GsItem[i]) ) 
				{
					// The first click is kept until SelItemIndex is set below zero again.
					if (SelItemIndex < 0)
					{
						SelItemIndex = i;
					}
				}
			}
		}
		
		if ( GUI.Button(new Rect(GuiPanelStartX, GuiPanelStartY, GuiPanelWidth, GuiPanelHeight), String.Empty, gsPanel))
		{
			if (SelItemIndex < 0)
			{
				// 99 marks a click on the panel outside the item buttons, which are drawn before
				// it.
				SelItemIndex = 99;
			}
		}
		
		// The result is ignored, so this button only draws the left panel background.
		GUI.Button(new Rect(GuiLeftPanelStartX, GuiLeftPanelStartY, GuiLeftPanelWidth, GuiLeftPanelHeight), String.Empty, gsLeftPanel);
		
		GUI.Label(new Rect(GuiLabelStartX[0], GuiLabelStartY[0], 100, 150), SelLevel1 + String.Empty, smallFont);
		GUI.Label(new Rect(GuiLabelStartX[1], GuiLabelStartY[1], 100, 150), MakeCube.CardAmount + "(" +  MakeCube.enPairAmount + ")", smallFont);
		GUI.Label(new Rect(GuiLabelStartX[2], GuiLabelStartY[2], 100, 150), PlayScript.CurrentRunTimeStr, smallFont);
		GUI.Label(new Rect(GuiLabelStartX[3], GuiLabelStartY[3], 100, 150), PlayScript.RecordCountString, smallFont);
		GUI.Label(new Rect(GuiLabelStartX[4], GuiLabelStartY[4], 100, 150), PlayScript.RecordTimeString, smallFont);
	}
}
