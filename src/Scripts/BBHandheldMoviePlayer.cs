/*
 * After movieDelay seconds, locks the screen to landscape and plays moviePath full screen on
 * black, where any input cancels it. 0.3 seconds after the play call returns, it starts loading
 * scene sceneToLoad in the background; fadeOutComplete starts the same load directly.
 */
using UnityEngine;

public class BBHandheldMoviePlayer : MonoBehaviour {
    public string moviePath = "orlandesIntroGood480.320.mp4";
    public int sceneToLoad = 1;
    public float movieDelay = 3;
	// Use this for initialization
	void Start () {
        Invoke("doPlay", movieDelay);
	}
    /// <summary>
    /// Portrait becomes LandscapeLeft and upside-down portrait becomes LandscapeRight before
    /// autorotation is limited to the two landscape orientations.
    /// </summary>
    void setHorizontalOnly() {
        if (Screen.orientation == ScreenOrientation.Portrait) {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        if (Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
    }
    void doPlay () {
        Debug.Log("trying to play movie");
        setHorizontalOnly();
        
        Handheld.PlayFullScreenMovie(moviePath, Color.black, FullScreenMovieControlMode.CancelOnInput);
        Invoke("loadScene", 0.3f);
    }
    void loadScene() {
        Debug.Log("movie is done playing????");
        Debug.Log("trying to load scene");
        Application.LoadLevelAsync(sceneToLoad);
    }
    public void fadeOutComplete () {
        Application.LoadLevelAsync(sceneToLoad);
    }
}
