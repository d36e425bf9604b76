/*
 * Orbits and zooms this camera around a target and pans the object named "MjMast", driven by short
 * timed pulses instead of direct positioning. Each private command method checks that its own
 * timer has run out, sets a speed and a timer of a few hundredths of a second, and returns. Update
 * then spends each running timer, applying that speed scaled by Time.deltaTime, so one accepted
 * command moves things a small fixed amount. The target must be assigned in the Inspector, and
 * MjMastObj is only found in Start.
 */
using UnityEngine;

public class CameraProc : MonoBehaviour {
  public Transform target;
	private GameObject MjMastObj;

	float TargetXSpeed;
	float TargetYSpeed;

	float CamZoomTime;
	float CamRotXTime;
	float CamRotYTime;
	int DragRLCount;
	int DragUDCount;

	float CamMoveXTime;
	float CamMoveXSpeed;
	float CamMoveYTime;
	float CamMoveYSpeed;

	int CamZoomIOCount;
	float CamZoomIOSpeed;

	float CamZoomVal;
	int CamMoveXCount;
	int CamMoveYCount;

	void Awake() {
	}

	void Start () 
	{
		Vector3 pos = new Vector3(0, -0.15f, -8);
		transform.position = pos;

		Vector3 ang = new Vector3(0,0,0);
		transform.eulerAngles = ang;
		
		MjMastObj = GameObject.Find("MjMast");
		CamZoomIOCount = 0;
	}
	void Update ()
	{
		Vector3 sVec;

		// Yaw is clamped by checking the current angle before each step. Positive speed continues
		// only while y is below 40 or above 180, and negative speed only while y is above 320 or
		// below 180. This keeps yaw roughly within ±40 degrees, though the last step can
		// overshoot.
		if(CamRotXTime > 0.0f) {
			sVec = transform.eulerAngles;
			CamRotXTime -= Time.deltaTime;

			if(TargetXSpeed > 0) {
				if(sVec.y > 180.0f || sVec.y < 40.0f) {
					transform.RotateAround(target.transform.position,Vector3.up,Time.deltaTime * TargetXSpeed);
				}
			} else {
				if((sVec.y > 320.0f && sVec.y < 360.0f) || sVec.y < 180.0f) {
					transform.RotateAround(target.transform.position,Vector3.up,Time.deltaTime * TargetXSpeed);
				}
			}
		}
		// Pitch uses the same scheme with limits of 45 and 315, roughly ±45 degrees about the
		// camera's local right axis.
		if(CamRotYTime > 0.0f) {
			sVec = transform.eulerAngles;
			CamRotYTime -= Time.deltaTime;

			if(TargetYSpeed > 0) {
				if(sVec.x > 180.0f || sVec.x < 45.0f) {
					transform.RotateAround(target.transform.position,Vector3.right,Time.deltaTime * TargetYSpeed);
				}
			} else {
				if((sVec.x > 315.0f && sVec.x < 360.0f) || sVec.x < 180.0f) {
					transform.RotateAround(target.transform.position,Vector3.right,Time.deltaTime * TargetYSpeed);
				}
			}
		}
		if(CamZoomTime > 0.0f) {
			CamZoomTime -= Time.deltaTime;
			transform.Translate(Vector3.forward * Time.deltaTime * CamZoomIOSpeed,Space.Self);
		}
		if(CamMoveXTime > 0.0f) {
			CamMoveXTime -= Time.deltaTime;
			MjMastObj.transform.Translate(Vector3.right * Time.deltaTime * CamMoveXSpeed);
		}
		if(CamMoveYTime > 0.0f) {
			CamMoveYTime -= Time.deltaTime;
			MjMastObj.transform.Translate(Vector3.up * Time.deltaTime * CamMoveYSpeed);
		}
	}
	// camera move x 
	private void CamMoveX(float val) {
		if(CamMoveXTime > 0.0f) {
			return;
		}
		// A step is refused once MjMast is already past ±1.5 on x in the requested direction. At
		// speed val*0.4 for 0.02 s, val=5 moves it about 0.04 units.
		Vector3 pos = MjMastObj.transform.position;
		if(val > 0) {
			if(pos.x > 1.5f) {
				return;
			}
			CamMoveXCount++;
		} else {
			if(pos.x < -1.5f) {
				return;
			}
			CamMoveXCount--;
		}
		// The counter changes only for accepted steps.
		CamMoveXSpeed = val * 0.4f;
		CamMoveXTime = 0.02f;
	}
	// camera move y 
	private void CamMoveY(float val) {
		if(CamMoveYTime > 0.0f) {
			return;
		}
		Vector3 pos = MjMastObj.transform.position;
		if(val > 0) {
			if(pos.y >= 1.0f) {
				return;
			}
			CamMoveYCount++;
		} else {
			if(pos.y <= -1.0f) {
				return;
			}
			CamMoveYCount--;
		}
		CamMoveYSpeed = val * 0.6f;
		CamMoveYTime = 0.02f;
	}
	// camera zoom in/out
	private void CamZoom(float val) {
		if(CamZoomTime > 0.0f) {
			return;
		}
		// The input is clamped to ±5. CamZoomVal accumulates speeds rather than distances, and new
		// zoom steps stop once it reaches 120 inward or -80 outward. For example, val=5 gives
		// speed 8, adds 8 to CamZoomVal, and moves the camera 8*0.02 = 0.16 units forward. A val
		// of 0 takes the outward branch with speed 0.
		if(val > 0) {
			if(CamZoomVal >= 120.0f) {
				return;
			}
			if(val > 5) {
				val = 5f;
			}
			CamZoomIOSpeed = 1.60f*val;
			CamZoomVal +=CamZoomIOSpeed;
		} else {
			if(CamZoomVal <= -80.0f) {
				return;
			}
			if(val < -5) {
				val = -5;
			}
			CamZoomIOSpeed = 1.50f*val;
			CamZoomVal +=CamZoomIOSpeed;
		}
		CamZoomTime = 0.02f;
	}
	/// <summary>
	/// Unlike CamZoom, this method has no busy check, no clamp and no limit, and it runs for 0.12
	/// s.
	/// </summary>
	private void CamZoom1(float val) {
		CamZoomIOSpeed = 1*val;
		CamZoomVal +=CamZoomIOSpeed;

		CamZoomTime = 0.12f;
	}
	// camera x rot
	private void CamRotX(float val) {
		
		if(CamRotXTime > 0.0f) {
			return;
		}
		// Both branches compute the same thing: val/5*8 degrees per second for 0.1 s. For example,
		// val=5 gives 8 deg/s, which is about 0.8 degrees per call.
		if(val > 0) {
			TargetXSpeed = val /5 * 8;
			CamRotXTime = 0.1f;
 		} else {
			TargetXSpeed = val /5 * 8;
			CamRotXTime = 0.1f;
		}
	}
	// camera y rot
	private void CamRotY(float val) {
		if(CamRotYTime > 0.0f) {
			return;
		}
		if(val > 0) {
			TargetYSpeed = val /5 * 8;
			CamRotYTime = 0.1f;
		} else {
			TargetYSpeed = val /5 * 8;
			CamRotYTime = 0.1f;
		}
	}
	// set Z position
	private void CamZPos(float val) {
		// Sets world z directly, bypassing the timers, so an in-flight zoom keeps adding to this
		// value.
		Vector3 pos = transform.position;
		pos.z = val;
		transform.position = pos;
	}
	
}
