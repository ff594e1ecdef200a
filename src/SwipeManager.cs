/*
 * Walks the player through a sequence of input steps, tracked by integer, turning control objects
 * on and off as each step is done. Update watches for the input of the current step and, guarded
 * by should so it fires once, starts Delay. After a real-time second, Delay advances integer and
 * shows the next controls. EnableFiring and LockTarget are called from outside to move the
 * sequence on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwipeManager : MonoBehaviour {
    #region Variables
    public GameObject joystickUIObject, aimingUIObject, firingUIObject;
    public GameObject swipeObject, joystickObject, runButtonObject, fireObject, releaseObject, holdObject;
    public SmoothMouseLook touchInputScreen;
    public static SwipeManager instance;
    
    [HideInInspector]
    public int integer;
    [HideInInspector]
    public bool should = true;
    #endregion



    private void OnEnable()
    {
        instance = this;
        joystickObject.SetActive(true);
        runButtonObject.SetActive(true);
        fireObject.SetActive(false);

    }

    // Update is called once per frame
    void Update ()
    {
        // In step 0 Delay has no matching case, so should stays false until EnableFiring resets
        // it.
        if (integer == 0)
        {
            if (ControlFreak2.CF2Input.GetAxis("Joystick Move X") != 0 || ControlFreak2.CF2Input.GetAxis("Joystick Move Y") != 0)
            {
                if (should)
                { 
                    should = false;
                    StartCoroutine(Delay(1f));
                }
            }
        }

        else if (integer == 1)
        {
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase.Equals(TouchPhase.Moved))
            {
                if (should)
                {
                    should = false;
                    StartCoroutine(Delay(1f));
                }
            }
        }
        else if (integer == 3  && Breath.instance.gameObject.activeInHierarchy )
        {
            if (should)
            {
                StartCoroutine(Delay(1f));
                firingUIObject.SetActive(false);
            }
        }
	}

    void SwipeManagement(bool value)
    {
        swipeObject.SetActive(value);
    }

    void JoyStickManagement(bool value)
    {
        joystickObject.SetActive(value);
        joystickUIObject.SetActive(value);
        runButtonObject.SetActive(value);
    }

    void FireManagement(bool value)
    {
        fireObject.SetActive(value);
    }

    void AimingManagement(bool value)
    {
        aimingUIObject.SetActive(value);
    }

    IEnumerator Delay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);

        switch (integer)
        {
        // Case 1 starts a second Delay for step 2 and, after waiting another second itself, shows
        // the aiming UI; both waits are one second, so enemies and aiming appear at about the same
        // time.
        case 1:
                SwipeManagement(false);
                should = true;
                integer++;
                StartCoroutine(Delay(1f));
                yield return new WaitForSecondsRealtime(1f);
                AimingManagement(true);
                break;

            case 2:
                LevelModel.instance.Enemies.SetActive(true);
                LevelModel.instance.currentWeapon.once = true;
                integer++;
                should = true;
                break;
        }
    }

    public void EnableFiring()
    {
        // Moves from the joystick step to the swipe step, hiding movement controls and reopening
        // the should guard.
        integer++;
        JoyStickManagement(false);
        SwipeManagement(true);
        should = true;
    }

    public void LockTarget(Transform targetObject)
    {
        touchInputScreen.enabled = false;
        aimingUIObject.SetActive(false);
        firingUIObject.SetActive(true);
        fireObject.SetActive(true);
    }
}
