/*
 * Resets time to normal speed when enabled and runs a coroutine that widens the camera's field of
 * view from initialFOV to targetFOV, then swings it forever between secondaryFOV and targetFOV.
 * Steps are fixed amounts per frame, so the speed depends on frame rate.
 */
using UnityEngine;
using System.Collections;

public class AnimateFOV : MonoBehaviour {

    Camera currentCamera;
    public float initialFOV = 30f;
    public float targetFOV = 60, secondaryFOV = 55;
    public float animationDuration = 10;

	void OnEnable () {
		
		currentCamera = GetComponent<Camera> ();
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;

		StartCoroutine(FOVAnimator ());
	
	}

		IEnumerator FOVAnimator(){

		currentCamera.fieldOfView = initialFOV;
		// At 0.06 per frame, the default 30 to 60 widening takes about 500 frames.
		float perFrameIncrement = 0.06f;
		

		while (currentCamera.fieldOfView < targetFOV) {
			currentCamera.fieldOfView += perFrameIncrement;
			yield return null;
		}

		// This slower step sets the swing speed: the default 5-degree drop from 60 to 55 takes
		// about 417 frames.
		perFrameIncrement = 0.012f;

		while (true) {
			

			while (currentCamera.fieldOfView > secondaryFOV) {
				currentCamera.fieldOfView -= perFrameIncrement;
				yield return null;
			}

			while (currentCamera.fieldOfView < targetFOV) {
				currentCamera.fieldOfView += perFrameIncrement;
				yield return null;
			}

			// This yield keeps the endless loop from locking a frame when both inner loops exit at
			// once.
			yield return null;
		}
		
	}
}
