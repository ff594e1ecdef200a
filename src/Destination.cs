/*
 * Acts as a one-shot trigger at a marked point. When an object on layer 11 enters a tutorial level
 * with a SwipeManager present, it enables firing and hides the timer. Otherwise it notifies
 * LevelDesigner and shows the joystick and run controls unless disableJoystick is set, and always
 * shows the fire button. Either way it then disables its listed level colliders and itself.
 */
using UnityEngine;

public class Destination : MonoBehaviour {

    public bool disableJoystick = false;
    public GameObject[] levelColliders;

	void OnTriggerEnter(Collider other)
	{


        // Objects on any other layer are ignored.
        if (other.gameObject.layer == 11)
        {
           
            if (LevelModel.instance.isTutorialLevel && SwipeManager.instance != null)
            {
                SwipeManager.instance.EnableFiring();
                if (LevelModel.instance.timerScript != null)
                    LevelModel.instance.timerScript.TimerText.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                if(LevelDesigner.instance != null)
                {
                    LevelDesigner.instance.ReachedMarkedPosition();
                }
                Gameplay_Script_Handler.gsh.joystickObject.SetActive(!disableJoystick);
                Gameplay_Script_Handler.gsh.runObject.SetActive(!disableJoystick);
                Gameplay_Script_Handler.gsh.fireButton.SetActive(true);
            }

            foreach (var item in levelColliders)
            {
                item.SetActive(false);
            }

            // Deactivating itself means the trigger fires only once.
            gameObject.SetActive(false);
        }
	}
}
