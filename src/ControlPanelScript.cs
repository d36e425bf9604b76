/*
 * Drives an on-screen button panel built from children of "ControlPanel", looked up by name in
 * Start. In OnGUI, mouse clicks are raycast and the hit button's index is published in the static
 * SelItemIndex; clicks are polled only while that index is negative. A pressed button hides for
 * 0.2 s, after which Update restores the whole row. Text meshes show card, score and record values
 * read from PlayScript and MakeCube statics. Setting the static PanelPosChangeFlag makes the panel
 * jump between the left and right screen edges.
 */
using UnityEngine;

public class ControlPanelScript : MonoBehaviour {
	Camera camera;
	float _fDistance = 20.0f;		
	Ray _ray;
	RaycastHit _rayhit;
	float CheckRayTime;
	float RateWH;
	
	/// <summary>
	/// Records which side the panel is on. SetPanelPos moves it to the opposite side.
	/// </summary>
	bool PanelLeftPos = true;
	
	public static int SelItemIndex;
	float SelPbTime;
	float RunFunWaitTime;
	float LeftBorder;
	float RightBorder;

	/// <summary>
	/// Only the first seven names of each name array are looked up. Entry 0 is the panel backdrop
	/// itself.
	/// </summary>
	int MenuObjectCount = 7;
	GameObject[] DialogMenuObject = new GameObject[10];
	GameObject[] DialogMenuObject1 = new GameObject[10];
	GameObject[] DialogMenuObject2 = new GameObject[10];
	string[] MenuObjectName0 =
	{
		"pblv_panel",
		"pblv_f00", "pblv_f10", "pblv_f20", "pblv_f30", "pblv_f40", "pblv_f50","pblv_f60", "pblv_f70","pblv_f80", "pblv_f90"
	};
	string[] MenuObjectName1 =
	{
		"pblv_panel",
		"pblv_f01", "pblv_f11", "pblv_f21", "pblv_f31", "pblv_f41", "pblv_f51", "pblv_f61", "pblv_f71", "pblv_f81", "pblv_f91"
	};
	string[] MenuObjectName2 =
	{
		"pblv_panel",
		"pblv_f00", "pblv_f10", "pblv_f22", "pblv_f32", "pblv_f40", "pblv_f50", "pblv_f60", "pblv_f70", "pblv_f80", "pblv_f90"
	};
	
	int MenuTextCount = 5;
	GameObject[] DialogTextObject = new GameObject[10];
	TextMesh[] DialogTextMesh = new TextMesh[10];
	string[] MenuTextName =
	{
		"mess_0",
		"mess_1", "mess_2", "mess_3", "mess_4", "mess_5", "mess_6","mess_7", "mess_8", "mess_9", "mess_10"
	};
	
	public static bool PanelPosChangeFlag;
	
	Vector3 DialogPanelSize;
	GameObject DialogPanelObject;
	
	
	void Start () {
		// An aspect ratio below 1.4 (for example 4:3, which gives 1.33) shrinks the panel to 0.15
		// scale and uses a half-width of 0.1 instead of 0.15.
		RateWH = (float)Screen.width/Screen.height;
		SelItemIndex = -1;

		camera = GetComponent<Camera>();
		Debug.Log("camera "+ camera);
		
		string sobj = "ControlPanel";
		for(int i = 0;i < MenuObjectCount;i++) {
			DialogMenuObject[i] = transform.Find (sobj+"/"+MenuObjectName0[i]).gameObject;
			DialogMenuObject1[i] = transform.Find (sobj+"/"+MenuObjectName1[i]).gameObject;
			DialogMenuObject2[i] = transform.Find (sobj+"/"+MenuObjectName2[i]).gameObject;
			Debug.Log ("DialogMenuObjectTest "+i+" "+ DialogMenuObject[i]);
		}
		for(int i = 0;i < MenuTextCount;i++) {
			DialogTextObject[i] = transform.Find (sobj+"/"+MenuTextName[i]).gameObject;
			DialogTextMesh[i] = (TextMesh)DialogTextObject[i].GetComponent(typeof(TextMesh));
			
			Debug.Log ("DialogTextObject "+i+" "+ DialogTextObject[i]);
			// Placeholder digits fill the texts until OnGUI and SetAllDialogText overwrite them.
			DialogTextMesh[i].text = ""+i;
		}
		DialogPanelObject = transform.Find (sobj).gameObject;
		if(RateWH < 1.4f) {
			DialogPanelObject.transform.localScale = new Vector3(0.15f,0.15f,0.15f);
		}
		DialogPanelSize = DialogPanelObject.GetComponent<Renderer>().bounds.size;
		Debug.Log ("DialogPanelSize  "+DialogPanelSize+" "+DialogPanelObject);
		// The measured bounds are logged, but the x that is used is this fixed value.
		DialogPanelSize.x = 0.15f;
		if(RateWH < 1.4f) {
			DialogPanelSize.x = 0.1f;
		}
		
		Vector3 playMapPos = DialogPanelObject.transform.localPosition;
		Debug.Log ("DialogPanelObject Pos "+playMapPos);

  		// Projecting the top screen corners onto the near plane gives the world x of the right and
  		// left screen edges, which SetPanelPos uses.
  		Vector3 v3 = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, camera.nearClipPlane));		
		RightBorder = v3.x;
		Debug.Log ("ScreenToWorldPoints right "+v3);
		v3 = camera.ScreenToWorldPoint(new Vector3(0, Screen.height, camera.nearClipPlane));		
		Debug.Log ("ScreenToWorldPoints Left "+v3);
		LeftBorder = v3.x;
		
	}
	
	void Update () {
		// The throttle counts down only while it is non-negative, so it settles just below zero.
		if(CheckRayTime >= 0.0f) {
			CheckRayTime -= Time.deltaTime;
		}
		
		if(SelPbTime > 0) {
			SelPbTime -= Time.deltaTime;
			
			// Restoring happens once, on the frame the timer crosses zero. Every button is
			// re-shown except reshuffle (3) and hint (4) once their flags are off.
			if(SelPbTime <= 0) {
				ButtonShowRestoreAll();
			}
		}
	}
	
	private void ButtonShowRestoreAll() {

		for(int i = 0;i < MenuObjectCount;i++) {
			if(!PlayScript.ReshuffleEnableFlag && i == 3) {
				continue;
			}
			if(!PlayScript.HintEnableFlag && i == 4) {
				continue;
			}
			DialogMenuObject[i].SetActive(true);
		}
	}

    /// <summary>
    /// The method returns -1 on every path; the actual result goes out through SelItemIndex. After
    /// each click, further clicks are ignored for 0.3 s, which also stops repeated OnGUI calls from
    /// re-reading the same press.
    /// </summary>
    int CheckRay() { 
		if(CheckRayTime > 0.0f) {
        	return -1;
		}
		if ((Input.GetMouseButtonDown (0))) {
			CheckRayTime = 0.3f;
			_ray = camera.ScreenPointToRay(Input.mousePosition);
	        if (Physics.Raycast(_ray, out _rayhit, _fDistance)) {
				string sobj = _rayhit.collider.gameObject.name;
				Debug.Log("CheckRay1 "+sobj);
		        for(int i = 0;i < MenuObjectCount;i++) {
					if(sobj == MenuObjectName0[i]) {
						Debug.Log("CheckRay "+sobj+" "+i);
						SelPbTime = 0.2f;
						RunFunWaitTime = 0.3f;
						SelItemIndex = i;
						// Index 0 is the backdrop, so clicking it selects without hiding anything.
						if(i > 0) {
							DialogMenuObject[i].SetActive(false);
						}
						// Pressing reshuffle or hint when its count is 1 turns the feature off and
						// hides both of its button variants. In these cases the loop keeps
						// scanning instead of breaking.
						if(PlayScript.ReshuffleCount == 1 && i == 3) {
							PlayScript.ReshuffleEnableFlag = false;
							DialogMenuObject[3].SetActive(false);
							DialogMenuObject1[3].SetActive(false);
						} else if(PlayScript.HintCount == 1 && i == 4) {
							PlayScript.HintEnableFlag = false;
							DialogMenuObject[4].SetActive(false);
							DialogMenuObject1[4].SetActive(false);
						} else {
							break;
						}
					}
				}
			}
		}
		return(-1);
	}
	private void SetPanelPos() {
			Vector3 pos;
            if(!PanelLeftPos) {
				pos = DialogPanelObject.transform.position;
				// The panel's centre is placed 0.07 plus its half-width inside the edge. For
				// example, with LeftBorder at -0.5 the centre goes to -0.5+0.15+0.07 = -0.28.
				pos.x = LeftBorder + DialogPanelSize.x+0.07f;
				DialogPanelObject.transform.position = pos;
				PanelLeftPos = true;
			} else {
				pos = DialogPanelObject.transform.position;
				pos.x = RightBorder - DialogPanelSize.x-0.07f;
				DialogPanelObject.transform.position = pos;
				PanelLeftPos = false;
			}
	}
	
	void SetAllDialogText() {
        DialogTextMesh[0].text = "345345";
		DialogTextMesh[3].text = PlayScript.RecordCountString;
	    DialogTextMesh[4].text = PlayScript.RecordTimeString;
    }
	void OnGUI() {
		if(SelItemIndex < 0) {
			CheckRay();
		}
		
		if(PanelPosChangeFlag) {
			SetPanelPos();
			PanelPosChangeFlag = false;
		}
		// Shows the card amount followed by the pair amount in parentheses. Score and card texts
		// are refreshed on every OnGUI pass.
		DialogTextMesh[1].text = "" + MakeCube.CardAmount + "(" + MakeCube.enPairAmount + ")" + "\n";
		
		DialogTextMesh[2].text = ""+PlayScript.CurrentScore;
	}
	
}
