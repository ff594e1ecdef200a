/*
 * Handles a drone that moves on a spline. On the first arrow hit it plays a destruction sound and
 * adds a Rigidbody if missing so physics takes over. It stops the spline and fan spinners, reports
 * a kill to LevelModel and deactivates after destroyDuration seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using SWS;
using UnityStandardAssets.Utility;

public class Drone : MonoBehaviour {

    public GrenadeObject destruction;
    public float destroyDuration = 2;
    public AutoMoveAndRotate [] droneFans;

    splineMove spline;

	void OnEnable()
	{
        // A splineMove component is required on this object; it is cached each time the drone is
        // enabled.
        spline = GetComponent<splineMove>();
	}

    /// <summary>
    /// This flag makes later hits skip the kill logic, so one drone reports one kill.
    /// </summary>
    bool once;

	void OnTriggerEnter(Collider other)
	{
        if (other.GetComponent<ArrowObject>() && !once)
        {
            once = true;
			if (SoundManager.instance != null)
				SoundManager.instance.DroneDestruction(false);
            if (!GetComponent<Rigidbody>())
                gameObject.AddComponent<Rigidbody>();

            spline.Stop();

            foreach (var item in droneFans)
            {
                item.enabled = false;
            }        

            StartCoroutine(DestroyMe());
        }
        else
        {
            // Any contact that is not a first arrow hit, including later arrows, enables the
            // destruction component.
            destruction.enabled = true;
        }
	}

    IEnumerator DestroyMe()
    {
        // The kill is reported immediately; only the deactivation is delayed.
        LevelModel.instance.EnemiesKilled();
        yield return new WaitForSeconds(destroyDuration);
        gameObject.SetActive(false);
    }

}
