/*
 * Renders nothing for the first frame by clearing the culling mask, then restores the camera's
 * original mask.
 */
using UnityEngine;
using System.Collections;

public class MainCamera : MonoBehaviour {
	
	Camera mainCam;
	
	IEnumerator Start() {
		mainCam = GetComponent<Camera>();
		int oldCullingMask = mainCam.cullingMask;
		mainCam.cullingMask = 0;
		yield return 0;
		mainCam.cullingMask = oldCullingMask;
	}
}
