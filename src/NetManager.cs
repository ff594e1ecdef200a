/*
 * Reacts to the first arrow entering its trigger. A frame later it shrinks the camera's far clip
 * plane and shows the net, and the following frame it detaches the assigned camera and disables
 * itself.
 */
using System.Collections;
using UnityEngine;

public class NetManager : MonoBehaviour
{
	public GameObject netObject, camera;
	bool once = false;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.GetComponent<ArrowObject>() && !once)
		{
			once = true;
			StartCoroutine(DelayedCamera());
		}
	}

	IEnumerator DelayedCamera()
	{
		yield return null;
		FindObjectOfType<CameraControl>().GetComponent<Camera>().farClipPlane = 1;
		netObject.SetActive(true);
		yield return null;
		camera.transform.parent = null;
		gameObject.SetActive(false);
	}
}
