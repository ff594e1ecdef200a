using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Input cancels the movie; either way, build index 1 loads afterwards.
/// </summary>
public class SplashVideo : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Execution stops while video is played
        Handheld.PlayFullScreenMovie("Vital.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);

        // Execution continues after playback is finished
        SceneManager.LoadScene(1);
    }
	
}
