/*
 * Plays end-of-game effects. CreateFinalTime sets off an explosion at the origin, and
 * CreateGameOver spawns the "Text/text_gameover" prefab half-transparent at y=7. Update then drops
 * it at 10 units/s and snaps it to y=0, which takes about 0.7 s. resobj is allocated in Start, so
 * the create calls must come after it.
 */
using UnityEngine;

public class FinalProc : MonoBehaviour {
	GameObject[] resobj;
	Quaternion quatAng;
	GameObject manager;
	bool StartAni;
	bool StartGameOverAni;
	
	void Start () {
		resobj = new GameObject[8];
		StartAni = false;
		StartGameOverAni = false;
	}
	
	void Update () {
		if(StartAni) {
			// This branch expects all eight resobj entries to be filled. Each one falls until it
			// is snapped to y=2.5.
			for(int i = 0;i < 8;i++) {
				if(resobj[i].transform.position.y <= 2.5f) {
					Vector3 pos = new Vector3(resobj[i].transform.position.x,2.5f,resobj[i].transform.position.z);
					resobj[i].transform.position = pos;
				}  else {
					Vector3 ep = new Vector3(0,-10,0);
					ep *= Time.deltaTime;
					resobj[i].transform.Translate(ep);
				}
			}
		}
		if(StartGameOverAni) {
			// The check runs before moving, so the last frame can pass below 0 and is then
			// corrected on the next frame.
			if(resobj[0].transform.position.y <= 0f) {
				Vector3 pos = new Vector3(resobj[0].transform.position.x,0f,resobj[0].transform.position.z);
				resobj[0].transform.position = pos;
			}  else {
				Vector3 ep = new Vector3(0,-10,0);
				ep *= Time.deltaTime;
				resobj[0].transform.Translate(ep);
			}
		}
	}
	// Create game over 
	private void CreateGameOver(string str) {
		float offsetX = 0.0f;
		float offsetY = 7.0f;
		Vector3 p;
		string resname = "Text/text_gameover";
		p = new Vector3(offsetX,offsetY,-4.900f);			
		Object p_effectobj = Resources.Load(resname);
		resobj[0] = Instantiate(p_effectobj,p,quatAng) as GameObject;
		resobj[0].GetComponent<Renderer>().material.color = new Color(1f,1f,1f,0.5f);
		
		StartGameOverAni = true;
	}
	
	private void CreateFinalTime(string str) {
		Vector3 ep = new Vector3(0.0f,0.0f,0.0f);
		SpecialEffectsScript.Instance.Explosion(ep);
		
		// (-90, 180, 0) is the rotation CreateGameOver uses for later spawns.
		quatAng.eulerAngles = new Vector3(-90.0f,180.0f,0);
	}
}
