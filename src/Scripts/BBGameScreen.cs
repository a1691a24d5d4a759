/*
 * Static helpers for Unity's Screen settings: resolutions, cursor visibility and lock, size, DPI,
 * fullscreen, autorotation, orientation and sleep timeout. Each static member forwards to the
 * matching Screen property or method and adds nothing. The instance SetResolution re-applies the
 * current width, height and fullscreen state and then reloads the open scene. BBCenterNavButton
 * uses Width to split the screen into tap zones.
 */
using UnityEngine;

public class BBGameScreen : MonoBehaviour
{
    public bool isStartup = false;
    private static bool _isStartup = false;
    private static bool _isFullScreen = false;
    
    private static Resolution _fullRes;
    private static Resolution _windowRes;

    #region STUFF FROM Screen COMPONENT

	public static Resolution[] Resolutions () {
		return Screen.resolutions;
	}
	public static Resolution CurrentResolution () {
		return Screen.currentResolution;
	}
	
	public static void ShowCursor () {
	    Screen.showCursor = true;
	}
		
	public static void HideCursor () {
	    Screen.showCursor = false;
	}
	
	public static bool isCursorVisible () {
	    return Screen.showCursor;
	}
	
	public static void LockCursor () {
	    Screen.lockCursor = true;
	}

	public static void UnlockCursor () {
	    Screen.lockCursor = false;
	}

	public static bool isCursorLocked () {
	    return Screen.lockCursor;
	}
	
	public static int Width () {
		return Screen.width;
	}
	
	public static int Height () {
		return Screen.height;
	}
	
	public static float DPI () {
		return Screen.dpi;
	}

	public static void SetFullscreen (bool fs) {
	    Screen.fullScreen = fs;
	}
	
	public static bool isFullscreen() {
		return Screen.fullScreen;
	}


	/// <summary>
	/// The autorotate flags only take effect while Screen.orientation is AutoRotation.
	/// </summary>
	public static void SetAutorotateToPortrait( bool auto) {
	    Screen.autorotateToPortrait = auto;
	}
	
	public static bool isAutorotateToPortrait () {
	    return Screen.autorotateToPortrait;
	}
	
	
	public static void SetAutorotateToPortraitUpsideDown( bool auto) {
	    Screen.autorotateToPortraitUpsideDown = auto;
	}
	public static bool isAutorotateToPortraitUpsideDown() {
		return Screen.autorotateToPortraitUpsideDown;
	}
	
	public static void SetAutorotateToLandscapeLeft(bool auto) {
	    Screen.autorotateToLandscapeLeft = auto;
	}
	
	public static bool isAutorotateToLandscapeLeft () {
	    return Screen.autorotateToLandscapeLeft;
	}
	
	
	
	public static void SetAutorotateToLandscapeRight(bool auto) {
	    Screen.autorotateToLandscapeRight = auto;
	}
	public static bool isAutorotateToLandscapeRight() {
		return Screen.autorotateToLandscapeRight;
	}
	
	
	public static void SetOrientation ( ScreenOrientation or ) {
	    Screen.orientation = or;
	}
	public static ScreenOrientation GetOrientation() {
		return Screen.orientation;
	}
	
	public static void SetSleepTimeout(int time) {
	    Screen.sleepTimeout = time;
	}
	public static int GetSleepTimeout() {
		return Screen.sleepTimeout;
	}
	
	/// <summary>
	/// rate defaults to 0 here and is passed to Screen.SetResolution unchanged.
	/// </summary>
	public static void SetResolution ( int w, int h, bool fs, int rate = 0) {
		Screen.SetResolution(w,h,fs,rate);
	}
	#endregion


    void Awake() {
    }
    void LateUpdate() {
    }
    
    /// <summary>
    /// Reloading the scene by name restarts every object in it after the resolution call.
    /// </summary>
    public void SetResolution() {
        Screen.SetResolution(Width(),Height(),Screen.fullScreen);
        Application.LoadLevel(Application.loadedLevelName);
    }
}
