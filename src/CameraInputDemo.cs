using UnityEngine;
using DG.Tweening;

public class CameraInputDemo : MonoBehaviour {

    private SWS.splineMove myMove;
    public string infoText = "Welcome to this customized input example";

	// Use this for initialization
	void Start ()
    {
        //get spline move
        myMove = GetComponent<SWS.splineMove>();
        //start spline move and pause it
        myMove.StartMove();
        // Pausing right after starting means the tween exists, and Update takes input only while
        // it is paused.
        myMove.Pause(0);
	}
	
	// Update is called once per frame
	void Update ()
    {
        //wait for a paused spline before activating input
        if (myMove.tween == null || myMove.tween.IsPlaying())
            return;

        //resume spline on up arrow
        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.UpArrow))
        {
            myMove.Resume();
        }
    }

    void OnGUI()
    {
        //show the information box only while the spline is not playing
        if (myMove.tween != null && myMove.tween.IsPlaying())
            return;

        //for easier readability in this demo, not recommended for games
        GUI.Box(new Rect(Screen.width - 150, Screen.height / 2, 150, 100), string.Empty);
        // The label sits 20 px inside the 150 by 100 box, at the right edge and halfway down.
        Rect labelRect = new Rect(Screen.width - 130, Screen.height / 2 + 10, 110,90);
        GUI.Label(labelRect, infoText);
    }

    /// <summary>
    /// The new text shows the next time the spline is paused.
    /// </summary>
    public void ShowInformation(string text)
    {
        infoText = text;
    }
}
