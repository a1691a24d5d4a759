/*
 * A full-width touch strip that turns taps and swipes into page notifications. Start stretches it
 * to the screen's width in world units. singleTouch tracks one touch at a time by its index and
 * measures movement from where that touch went down. Vertical swipes toggle the page buttons and
 * horizontal swipes flip pages. A tap flips by which side of the screen it lands on, or toggles
 * the buttons in the middle. swipeTouchID lets each touch fire at most one swipe and drops the tap
 * that would follow it.
 */
using UnityEngine;

public class BBCenterNavButton : BBTouchable {
    public GameObject target;
    public bool playCheckboxSound;
    private Vector2 touchDown;    
    public string touchMessageUp = "doTouchUp";
    public string touchMessageDown = "doTouchDown";
    public bool playButtonSound = true;
    /// <summary>
    /// -1 means no touch is being tracked.
    /// </summary>
    private int thisTouchID = -1;
    private int swipeTouchID = -1;
    // Use this for initialization
    void Start() {
        // orthographicSize is half the view height in world units; dividing it by half the screen
        // height in pixels gives world units per pixel. Example: size 384 on a 768-pixel-high
        // screen gives 1, so a 1024-pixel-wide screen gives scale.x 1024.
        float camHeight = Camera.mainCamera.orthographicSize;
        float screenHeight = Screen.height;
        screenHeight /= 2.0f;
        float ratio = camHeight/screenHeight;
        float startWidth = Screen.width;
        startWidth *= ratio;
        Vector3 scale = transform.localScale;
        scale.x = startWidth;
        transform.localScale = scale;
        if (gameObject.collider == null) {
            print("NO COLLIDER FOR BUTTON: "+name); 
        }
        // The inherited movementObject and target default to this object when left empty.
        if (movementObject == null) {
            movementObject = gameObject;
        }
        if (target == null) {
            target = gameObject;
        }
        gameObject.tag = "touchable";
    }
 
    public override void singleTouch(BBTouchEvent touch) {
        if (touch.touchedObject != gameObject) {
            return;
        }
        // A touch index not yet tracked starts a new gesture: its position becomes the origin and
        // any earlier swipe record is dropped.
        if (thisTouchID != touch.touchIndex) {
            touchDown = touch.screenPosition;
            thisTouchID = touch.touchIndex;
            swipeTouchID = -1;
        } else {
            // Deltas are origin minus current, so a negative deltaY means the finger moved up the
            // screen and a negative deltaX means it moved right.
            float deltaX = touchDown.x-touch.screenPosition.x;
            float deltaY = touchDown.y-touch.screenPosition.y;
            
            // Vertical movement over 40 pixels is tested first, so it wins even when the
            // horizontal movement is larger.
            if (Mathf.Abs(deltaY) > 40.0f) {
                if (deltaY < 0.0f) {
                    swipeUp(thisTouchID);
                } else {
                    swipeDown(thisTouchID);
                }
            } else if (Mathf.Abs(deltaX) > 40.0f) {
                if (deltaX < 0.0f) {
                    swipeRight( thisTouchID );
                } else {
                    swipeLeft(  thisTouchID );
                }
            } else if (touch.phase == TouchPhase.Ended) {
                if (swipeTouchID == thisTouchID) {
                    thisTouchID = -1;
                    return;
                }
                thisTouchID = -1;
                // Example on a 1024-pixel-wide screen: x below 256 flips backward, x above 768
                // flips forward, and anything between toggles the page buttons.
                if (touch.screenPosition.x < (BBGameScreen.Width()/4.0f)) {
                    BBNotificationServer.instance.postNotification("BBFlipBackward");
                } else if (touch.screenPosition.x > (BBGameScreen.Width()-(BBGameScreen.Width()/4.0f))) {
                    BBNotificationServer.instance.postNotification("BBFlipForward");
                } else {
                    BBNotificationServer.instance.postNotification("BBTogglePageButtons");
                }
            }
            // Ending or cancelling always releases the tracked index, including when the final
            // event crossed a swipe threshold.
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                thisTouchID = -1;
            }
        }
    }
    /// <summary>
    /// Each swipe helper fires once per touch by recording its index in swipeTouchID.
    /// </summary>
    private void swipeDown( int theTouchID) {
        if (swipeTouchID == theTouchID) {
            return;
        }
        swipeTouchID = theTouchID;
        BBNotificationServer.instance.postNotification("BBTogglePageButtons");
    }
    
    private void swipeUp(int theTouchID) {
        if (swipeTouchID == theTouchID) {
            return;
        }
        swipeTouchID = theTouchID;
        BBNotificationServer.instance.postNotification("BBTogglePageButtons");
    }
    
    /// <summary>
    /// A leftward swipe flips forward, and a rightward swipe, below, flips backward.
    /// </summary>
    private void swipeLeft(int theTouchID) {
        if (swipeTouchID == theTouchID) {
            return;
        }
        swipeTouchID = theTouchID;
        BBNotificationServer.instance.postNotification("BBFlipForward");
    }
    
    private void swipeRight(int theTouchID) {
        if (swipeTouchID == theTouchID) {
            return;
        }
        swipeTouchID = theTouchID;
        BBNotificationServer.instance.postNotification("BBFlipBackward");
    }
}
