// Stand-in for the Unity Standard Assets that the play screen uses (UnityStandardAssets.Cameras,
// UnityStandardAssets.CrossPlatformInput): the camera rig's free look, its camera distance and the
// cross-platform axis. Not the Standard Assets' code.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
	// Turns the object it is on each frame by RotXVal (the look angle, freely) and RotYVal (the
	// tilt, clamped), in degrees.
	public class FreeLookCam : MonoBehaviour
	{
		public static float RotXVal;
		public static float RotYVal;
		const float TiltMin = 0f;
		const float TiltMax = 45f;
		float lookAngle;
		float tiltAngle;

		void Update()
		{
			lookAngle += RotXVal;
			tiltAngle = Mathf.Clamp(tiltAngle - RotYVal, TiltMin, TiltMax);
			transform.localRotation = Quaternion.Euler(tiltAngle, lookAngle, 0);
		}
	}

	// Moves the camera below it along its local z by each change of closestDistance1, so that the
	// moves that other scripts make stay.
	public class ProtectCameraFromWallClip : MonoBehaviour
	{
		public static float closestDistance1 = 6f;
		float distance = 6f;

		void Update()
		{
			Transform cam = transform.GetChild(0);
			Vector3 p = cam.localPosition;
			p.z -= closestDistance1 - distance;
			cam.localPosition = p;
			distance = closestDistance1;
		}
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) { return Input.GetAxis(name); }
	}
}
