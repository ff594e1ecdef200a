/*
 * Runs the aiming sequence each time it is enabled. FillerManager first grows a fill image to
 * BowManager's maxFillAmount over arrowHitTime seconds and then sets shouldStartCrossHair.
 * BreathingManagement waits 0.75 s, shows the breath UI and waits for that flag. It then turns two
 * pins 120 degrees in opposite directions and drains the breath bar over crosshairTime seconds.
 * Finally it sets inputControl.overrideFire. OnDisable stops the filler, hides and resets the UI
 * and asks LevelModel to check ammo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Breath : MonoBehaviour 
{
    public GameObject breathObject;
    public Image breathFiller;
    public RectTransform pinLeft, pinRight;
    public InputControl inputControl;
    public GameObject FillerObject;
    public Image fillerImg;
    [HideInInspector]
    public bool shouldStartCrossHair;

    public static Breath instance;

    bool should;
    IEnumerator filler;
	void Awake () 
    {       
        instance = this;
	}

    
    void OnEnable()
    { 
        should = false;
        // Clearing the flag makes each new enable wait for a fresh fill before the crosshair
        // starts.
        shouldStartCrossHair = false;
        breathObject.SetActive(false);
        breathFiller.fillAmount = 1;
        StartCoroutine(BreathingManagement());
        // The filler coroutine is kept in a field so OnDisable can stop that exact instance.
        filler = FillerManager();
        StartCoroutine(filler);

    }

    IEnumerator BreathingManagement()
    {
        if (SwipeManager.instance != null){
			SwipeManager.instance.holdObject.SetActive (true);
		}

          
        yield return new WaitForSeconds(0.75f);

        breathObject.SetActive(true);

        // This waits until FillerManager finishes.
        while (!shouldStartCrossHair)
            yield return null;        
        
		if (LevelModel.instance.isTutorialLevel)
		{
			SwipeManager.instance.holdObject.SetActive (false);
			SwipeManager.instance.releaseObject.SetActive (true);
		}

        StartCoroutine(PinLeft());
        StartCoroutine(PinRight());

        while (breathFiller.fillAmount > 0)
        {
            // Example: with crosshairTime 2, the bar drains 0.5 per second and empties after 2 s.
            breathFiller.fillAmount = breathFiller.fillAmount - (Time.deltaTime / BowManager.instance.crosshairTime);
            yield return null;
        }

        // The fire override is set only after the breath bar is empty.
        inputControl.overrideFire = true;

    }

    IEnumerator PinLeft()
    {
        Vector3 rotVector = pinLeft.transform.rotation.eulerAngles;
        pinLeft.GetComponent<Image>().color = Color.red;
        
        // The angle is tracked in a local vector that can go negative. The pin turns 120 degrees
        // per crosshairTime seconds until its z reaches -120.
        while (rotVector.z > -120)
        {
            rotVector -= (new Vector3(0, 0, 120) * Time.deltaTime / BowManager.instance.crosshairTime) ;
            pinLeft.transform.rotation = Quaternion.Euler(rotVector);
            yield return null;
        }
    }

    IEnumerator PinRight()
    {
        Vector3 rotVector = pinRight.transform.rotation.eulerAngles;
        pinRight.GetComponent<Image>().color = Color.red;

        // This test reads the transform's Euler z, which Unity reports in the 0–360 range.
        // Starting from 0, the loop ends once the pin passes 120.
        while (pinRight.rotation.eulerAngles.z < 120)
        {
            rotVector -= (new Vector3(0, 0, -120) * Time.deltaTime / BowManager.instance.crosshairTime) ;
            pinRight.transform.rotation = Quaternion.Euler(rotVector);
            yield return null;
        }
    }


    IEnumerator FillerManager()
    {
        FillerObject.SetActive(true);
        float val = 0;
        fillerImg.fillAmount = val;
        // The value grows by maxFillAmount / arrowHitTime per second, so it reaches the target in
        // about arrowHitTime seconds. Example: 0.33 over 2 s is 0.165 per second. The image shows
        // the previous frame's value.
        while (fillerImg.fillAmount < BowManager.instance.maxFillAmount)
        {
            fillerImg.fillAmount = val;
            val += BowManager.instance.maxFillAmount * Time.deltaTime / BowManager.instance.arrowHitTime;
			yield return null;
        }
        FillerObject.SetActive(false);
        // Setting this flag releases the wait in BreathingManagement.
        shouldStartCrossHair = true;
        
    }

    

	void OnDisable()
	{
        StopCoroutine(filler);
        FillerObject.SetActive(false);
        breathObject.SetActive(false);
        // Zeroing the rotations makes the next enable start the pins from 0.
        pinLeft.transform.rotation = Quaternion.Euler(Vector3.zero);
        pinRight.transform.rotation = Quaternion.Euler(Vector3.zero);
        pinLeft.GetComponent<Image>().color = Color.white;
        pinRight.GetComponent<Image>().color = Color.white;
        LevelModel.instance.CheckWeaponAmmo();
	}
}
