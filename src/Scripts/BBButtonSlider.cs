/*
 * Slides groups of page buttons on and off screen in response to notifications. Start takes each
 * group's scene position as its showing position. It then sets parking positions movementDistance
 * above (top and cheat groups) or below (bottom groups) and parks everything there, so the buttons
 * begin hidden. BBTogglePageButtons, BBShowPageButtons and BBHidePageButtons arrive through
 * BBNotificationServer and lead to startShow or startHide, which run the doShow or doHide
 * coroutine. areShowing changes only when a coroutine finishes, and nonGameBook chooses whether
 * the non-game bottom bar moves alone or the cheat, top and bottom groups move together.
 */
using UnityEngine;
using System.Collections;

public class BBButtonSlider : MonoBehaviour {
    public GameObject topButtons;
    public GameObject cheatButtons;
    public GameObject bottomButtons;
    public GameObject bottomButtonsNonGame;
    public GameObject pageMarker;
   
    private Vector3 topShowingPosition;
    private Vector3 bottomShowingPosition;
    private Vector3 cheatShowingPosition;
    private Vector3 topParkingPosition;
    private Vector3 bottomParkingPosition;
    private Vector3 cheatParkingPosition;
    /// <summary>
    /// When true, only bottomButtonsNonGame slides; when false, the cheat, top and bottom groups
    /// slide and the non-game bar stays parked.
    /// </summary>
    public bool nonGameBook;
    
    /// <summary>
    /// Set true only at the end of doShow and false only at the end of doHide, so it keeps its old
    /// value while an animation is running.
    /// </summary>
    private bool areShowing = false;
    
    public float duration = 0.5f;
    public float movementDistance = 150.0f;
    
	// Use this for initialization
	void Start()
	{
	    topShowingPosition = topButtons.transform.position;
	    bottomShowingPosition = bottomButtons.transform.position;
	    cheatShowingPosition = cheatButtons.transform.position;
	    // Example: a top group at y = 300 with movementDistance 150 parks at y = 450, while a
	    // bottom group at y = -300 parks at y = -450.
	    topParkingPosition = topShowingPosition;
	    topParkingPosition.y += movementDistance;
	    topButtons.transform.position = topParkingPosition;
	    cheatParkingPosition = cheatShowingPosition;
	    cheatParkingPosition.y += movementDistance;
	    cheatButtons.transform.position = cheatParkingPosition;
	    bottomParkingPosition = bottomShowingPosition;
	    bottomParkingPosition.y -= movementDistance;
	    bottomButtons.transform.position = bottomParkingPosition;
	    // The non-game bottom bar reuses bottomButtons' parking spot, and later its showing spot,
	    // whatever its own scene position was.
	    bottomButtonsNonGame.transform.position = bottomParkingPosition;
	    // Each group is sent updateMe after being moved; DontRequireReceiver lets groups without
	    // such a handler pass without an error.
	    bottomButtonsNonGame.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
	    bottomButtons.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
	    topButtons.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
	    cheatButtons.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
	    BBNotificationServer.instance.addObserver(this.gameObject, "BBHidePageButtons");
	    BBNotificationServer.instance.addObserver(this.gameObject, "BBShowPageButtons");
	    BBNotificationServer.instance.addObserver(this.gameObject, "BBTogglePageButtons");
	}

	public void BBTogglePageButtons()
	{
	    toggle();
	}
	/// <summary>
	/// Showing is refused while BBTouchController reports a popup; hiding has no such check.
	/// </summary>
	public void BBShowPageButtons()
	{
	    if (!BBTouchController.instance.hasPopup) {
	        startShow();
	    }
	}
	public void BBHidePageButtons()
	{
	    startHide();
	}

	/// <summary>
	/// Returns at once if the buttons are already fully shown.
	/// </summary>
	public void startShow()
	{
	    if (areShowing) {
	        return;
	    }
	    StartCoroutine(doShow());
	    
	}
	public void startHide()
	{
	    if (!areShowing) {
	        return;
	    }
	    StartCoroutine(doHide());
	}
	/// <summary>
	/// Hides when shown; otherwise shows unless a popup is open, the same check BBShowPageButtons
	/// makes.
	/// </summary>
	public void toggle()
	{
	    if (areShowing) {
	        startHide();
	    } else {
	        if (!BBTouchController.instance.hasPopup) {
	            startShow();
	        }
	    }
	}
	/// <summary>
	/// Eases each group toward its showing position by lerping from its current position with t =
	/// elapsed / duration, so the remaining gap shrinks faster as t grows. Example with duration
	/// 0.5: at 0.25 s t is 0.5 and the group covers half its remaining gap that frame. Once t
	/// passes 1, Vector3.Lerp clamps it, the group lands exactly on its target, and the loop ends.
	/// </summary>
	IEnumerator doShow()
	{
	    float fStartTime = Time.time;
	    float fLerpLength = duration;
	    float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
	    while (fCurrLerp <= 1.0f) {
	        fCurrLerp = (Time.time - fStartTime) / fLerpLength;
	        if (nonGameBook) {
	            bottomButtonsNonGame.transform.position = Vector3.Lerp(bottomButtonsNonGame.transform.position, bottomShowingPosition, fCurrLerp);
	            bottomButtonsNonGame.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
	        } else {
	            cheatButtons.transform.position = Vector3.Lerp(cheatButtons.transform.position, cheatShowingPosition, fCurrLerp);
	            cheatButtons.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
	            topButtons.transform.position = Vector3.Lerp(topButtons.transform.position,topShowingPosition, fCurrLerp);
	            topButtons.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
    	        bottomButtons.transform.position = Vector3.Lerp(bottomButtons.transform.position,bottomShowingPosition, fCurrLerp);
	            bottomButtons.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
	        }
	        // The page marker heads to the bottom bar's parking spot as the bar comes in, and back
	        // to the bar's showing spot in doHide, so the two trade places.
	        pageMarker.transform.position = Vector3.Lerp(pageMarker.transform.position, bottomParkingPosition, fCurrLerp);
	        yield return null;
	    }
	    areShowing = true;
	    
	}
	/// <summary>
	/// Mirror of doShow toward the parking positions, ending with areShowing set to false.
	/// </summary>
	IEnumerator doHide()
	{
	    float fStartTime = Time.time;
	    float fLerpLength = duration;
	    float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
	    while (fCurrLerp <= 1.0f) {
	        fCurrLerp = (Time.time - fStartTime) / fLerpLength;
	        if (nonGameBook) {
	            bottomButtonsNonGame.transform.position = Vector3.Lerp(bottomButtonsNonGame.transform.position, bottomParkingPosition, fCurrLerp);
	            bottomButtonsNonGame.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
	        } else {
    	        cheatButtons.transform.position = Vector3.Lerp(cheatButtons.transform.position,cheatParkingPosition, fCurrLerp);
	            cheatButtons.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
	            topButtons.transform.position = Vector3.Lerp(topButtons.transform.position,topParkingPosition, fCurrLerp);
	            topButtons.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
	            bottomButtons.transform.position = Vector3.Lerp(bottomButtons.transform.position,bottomParkingPosition, fCurrLerp);
	            bottomButtons.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
	        }
	        pageMarker.transform.position = Vector3.Lerp(pageMarker.transform.position, bottomShowingPosition, fCurrLerp);
	        yield return null;
	    }
	    areShowing = false;
	}
	
}
