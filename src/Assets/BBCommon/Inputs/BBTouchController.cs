/*
 * Collects touch input each frame, or simulates it from the left mouse button, into BBTouchEvent
 * records kept by touch ID, and passes them to the object hit by a raycast and to registered
 * BBTouchable handlers. LateUpdate fixes the order: loadTouches drops finished touches and loads
 * current ones, keyboard and button checks post BBNotificationServer notifications, and touches
 * are distributed only while input is accepted. Key handlers get text by SendMessage, and removals
 * requested during that reporting are queued and applied afterwards. Popup cameras, and behind
 * them frame cameras, take over raycasting and stop the flip notifications.
 */
using UnityEngine;
using System.Collections;

public class BBTouchController : MonoBehaviour {
    private static BBTouchController sharedInstance;
    /// <summary>
    /// False for the first 0.5 s after Start; it gates only distribution, not the loading of
    /// touches.
    /// </summary>
    private bool acceptInput = true;
    /// <summary>
    /// Events stay here across frames, updated in place, until cullTouches removes them after they
    /// reach Ended or Canceled.
    /// </summary>
    private ArrayList _touchPoints = new ArrayList();
    private ArrayList swapSpace = new ArrayList();
    /// <summary>
    /// Raycast in array order when no popup camera is registered; the first touchable hit wins.
    /// </summary>
    public Camera[] cameras;
    private bool checkForKeyboardInput = true;
    private RaycastHit hit = new RaycastHit();
    private ArrayList allTouchHandlers = new ArrayList();
    private ArrayList allKeyHandlers = new ArrayList();
    private ArrayList handlersToDeregister = new ArrayList();
    private string currentInputString = string.Empty;
    public LayerMask cullingMask;
    public BBLayoutLinkManager linkManager;
    private TouchScreenKeyboard touchKeyboard;
    /// <summary>
    /// ID of the simulated mouse touch; it increases on each release so the next press creates a
    /// new event instead of finding the ended one.
    /// </summary>
    private int touchID;
    /// <summary>
    /// Set when a press starts with Shift held; fakeEvent is then a second simulated touch whose
    /// phase follows the mouse touch.
    /// </summary>
    private bool fakeIsDown;
    private BBTouchEvent fakeEvent;
    /// <summary>
    /// Only index 0 is raycast against, so the order decides which popup receives touches.
    /// </summary>
    public ArrayList popupCameras = new ArrayList();
    public ArrayList frameCameras = new ArrayList();
    public bool hasPopup;
    public bool hasFrame;
    /// <summary>
    /// True while handlers are being iterated; deregisterForKeyEvents checks it to queue removals
    /// instead of changing the list mid-loop.
    /// </summary>
    public bool reportingKeyEvents;
    /// <summary>
    /// Running number passed to every new BBTouchEvent; it is never reset here.
    /// </summary>
    public int touchIndex;
    
    /// <summary>
    /// Looks up the first BBTouchController in the scene on first use and caches it; returns null
    /// after logging if there is none.
    /// </summary>
    public static BBTouchController instance {
        get {
            if (sharedInstance == null) {
                sharedInstance = FindObjectOfType(typeof(BBTouchController)) as BBTouchController;
                if (sharedInstance == null) {
                    Debug.Log("Could not locate a BBTouchController object. You have to have exactly one BBTouchController in the scene.");
                }
            }
            return sharedInstance;
        }
    }
    
    void Start() 
    {
        acceptInput = false;
        // enableInput also clears the touches gathered during this delay.
        Invoke("enableInput", 0.5f);
    }
    
    void LateUpdate() 
    {
        // Touches load even while input is off, so records stay current.
        loadTouches();
        if (checkForKeyboardInput)
        {
            checkKeyboardInput();
        }
        if (!acceptInput)
        {
            return;
        }
        if (_touchPoints.Count > 0)
        {
            distributeTouches();
        }
    }
    
    void openKeyboard() 
    {
        touchKeyboard = TouchScreenKeyboard.Open(string.Empty);
    }
    
    public void checkKeyboardInput()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BBNotificationServer.instance.postNotification("BBEscButtonPressed");
        }
        if (Input.GetKeyUp(KeyCode.Menu))
        {
            BBNotificationServer.instance.postNotification("BBMenuButtonPressed");
        }
        if (Input.GetKeyUp(KeyCode.BackQuote))
        {
            BBNotificationServer.instance.postNotification("BBBackquoteButtonPressed");
        }
        // While any key handler is registered, the on-screen keyboard is opened on demand and its
        // text reported, and the early return skips flip navigation so typing never flips pages.
        if (allKeyHandlers.Count > 0)
        {
            if (touchKeyboard == null)
            {
                openKeyboard();
            }
            reportTouchKeyEvents();
            return;
        }
        if (popupCameras.Count > 0)
        {
            return;
        }
        if (frameCameras.Count > 0)
        {
            return;
        }
        // GetAxis is checked every frame, so a held key posts a flip notification on each frame
        // the axis is nonzero, not once per press.
        float horizontalAxis = Input.GetAxis("Horizontal");
        if (horizontalAxis > 0f)
        {
            BBNotificationServer.instance.postNotification("BBFlipForward");
        }
        if (horizontalAxis < 0f)
        {
            BBNotificationServer.instance.postNotification("BBFlipBackward");
        }
        if (Input.GetAxis("Jump") > 0f)
        {
            BBNotificationServer.instance.postNotification("BBFlipForward");
        }
        if (linkManager == null)
        {
            return;
        }
    }
    
    public void resetInputString(string newString)
    {
        currentInputString = newString;
    }
    
    /// <summary>
    /// Sends the keyboard text to each handler every frame; once the keyboard reports done,
    /// handlers get reportKeyEventFinish and the reference is dropped, so the next frame with
    /// handlers opens a new keyboard.
    /// </summary>
    public void reportTouchKeyEvents()
    {
        if (touchKeyboard == null)
        {
            return;
        }
        reportingKeyEvents = true;
        foreach (GameObject obj in allKeyHandlers)
        {
            if (touchKeyboard.done)
            {
                obj.SendMessage("reportKeyEventFinish", touchKeyboard.text, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                obj.SendMessage("reportKeyEvent", touchKeyboard.text, SendMessageOptions.DontRequireReceiver);
            }
        }
        if (touchKeyboard.done)
        {
            touchKeyboard = null;
        }
        // Applies removals requested by handlers during the loop above.
        deregisterQueuedKeyListeners();
        reportingKeyEvents = false;
    }
    
    public bool inPopup()
    {
        if (popupCameras.Count > 0)
        {
            return true;
        }
        return false;
    }
    
    public bool inFrame()
    {
        if (frameCameras.Count > 0)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Edits currentInputString from this frame's typed characters: backspace removes the last
    /// character (nothing when empty), other characters are appended, and handlers then receive the
    /// whole string. For "ab" and input "\bc" the result is "ac".
    /// </summary>
    public void reportKeyEvents()
    {
        char c;
        string str = Input.inputString;
        for (int i = 0; i < str.Length; i++)
        {
            c = str[i];
            if (c == "\b"[0])
            {
                if (currentInputString.Length != 0)
                {
                    currentInputString = currentInputString.Substring(0, currentInputString.Length - 1);
                    continue;
                }
                continue;
            }
            if (c == "\n"[0] || c == "\r"[0])
            {
                // Enter or return sends the string as finished and returns at once, so later
                // characters this frame are ignored and no reportKeyEvent is sent; the string is
                // not cleared here, only by resetInputString.
                reportingKeyEvents = true;
                foreach (GameObject obj in allKeyHandlers)
                {
                    obj.SendMessage("reportKeyEventFinish", currentInputString, SendMessageOptions.DontRequireReceiver);
                }
                deregisterQueuedKeyListeners();
                reportingKeyEvents = false;
                return;
            }
            currentInputString = currentInputString + c;
        }
        foreach (GameObject obj in allKeyHandlers)
        {
            obj.SendMessage("reportKeyEvent", currentInputString, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    public void disableInput()
    {
        acceptInput = false;
    }
    
    public void enableInput()
    {
        // Drops touch records gathered while input was off.
        _touchPoints.Clear();
        acceptInput = true;
    }
    
    /// <summary>
    /// No duplicate check: a handler added twice is called twice per frame.
    /// </summary>
    public void registerForAllTouches(BBTouchable touchable)
    {
        allTouchHandlers.Add(touchable);
    }
    
    public void registerForKeyEvents(GameObject eventHandler)
    {
        allKeyHandlers.Add(eventHandler);
    }
    
    public void deregisterForKeyEvents(GameObject eventHandler)
    {
        if (reportingKeyEvents)
        {
            handlersToDeregister.Add(eventHandler);
            return;
        }
        allKeyHandlers.Remove(eventHandler);
        deregisterQueuedKeyListeners();
    }
    
    public void deregisterQueuedKeyListeners()
    {
        foreach (GameObject obj in handlersToDeregister)
        {
            allKeyHandlers.Remove(obj);
        }
        handlersToDeregister.Clear();
    }
    
    /// <summary>
    /// Ended and canceled events are delivered in the frame they finish and removed at the start of
    /// the next loadTouches.
    /// </summary>
    public void cullTouches()
    {
        swapSpace.Clear();
        foreach (BBTouchEvent e in _touchPoints)
        {
            if (e.phase != TouchPhase.Ended && e.phase != TouchPhase.Canceled)
            {
                swapSpace.Add(e);
            }
        }
        _touchPoints.Clear();
        _touchPoints.AddRange(swapSpace);
    }
    
    public void loadTouches()
    {
        cullTouches();
        // Real touches take priority; the mouse is simulated only when no finger is down.
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                loadEventWithTouch(Input.GetTouch(i));
            }
            return;
        }
        BBTouchEvent mouseTouch = fakeMouse0Touch(touchID, Input.mousePosition);
        if (mouseTouch == null)
        {
            return;
        }
        // Holding Shift at press adds a second simulated touch 160 px to the left with the next
        // ID, giving handlers two touches from one mouse; its position stays where it began.
        if (mouseTouch.phase == TouchPhase.Began)
        {
            if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
            {
                fakeIsDown = true;
                Vector3 secondTouchPosition = Input.mousePosition;
                secondTouchPosition.x -= 160f;
                fakeEvent = fakeMouse0Touch(touchID + 1, secondTouchPosition);
            }
        }
        if (fakeIsDown)
        {
            fakeEvent.phase = mouseTouch.phase;
        }
        // Both simulated touches end together here and are culled next frame.
        if (mouseTouch.phase == TouchPhase.Ended)
        {
            touchID++;
            fakeIsDown = false;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(ray.origin, ray.direction * 10000f, Color.red);
    }
    
    /// <summary>
    /// Each event first goes to the object it hit; registered handlers then get multiTouch with the
    /// whole list for two or more touches, or singleTouch for one.
    /// </summary>
    public void distributeTouches()
    {
        foreach (BBTouchEvent e in _touchPoints)
        {
            if (e.touchedObject != null)
            {
                e.touchedObject.SendMessage("singleTouch", e, SendMessageOptions.DontRequireReceiver);
            }
        }
        if (_touchPoints.Count > 1)
        {
            foreach (BBTouchable touchable in allTouchHandlers)
            {
                touchable.multiTouch(_touchPoints);
            }
        }
        if (_touchPoints.Count == 1)
        {
            foreach (BBTouchable touchable in allTouchHandlers)
            {
                touchable.singleTouch(_touchPoints[0] as BBTouchEvent);
            }
        }
    }
    
    /// <summary>
    /// Matches by fingerId; the raycast for the touched object is done here only when the event is
    /// first created.
    /// </summary>
    private void loadEventWithTouch(Touch touch)
    {
        BBTouchEvent e = touchWithID(touch.fingerId);
        if (e == null)
        {
            e = new BBTouchEvent(touch, hitObjectFromScreenPosition(touch.position), touchIndex++);
            _touchPoints.Add(e);
            return;
        }
        e.updateWithTouch(touch);
    }
    
    private BBTouchEvent touchWithID(int touchID)
    {
        foreach (BBTouchEvent e in _touchPoints)
        {
            if (e.touchID == touchID)
            {
                return e;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Returns null unless the left button is held or was just released. A press gives Began, a
    /// release gives Ended, or Canceled when the object under the pointer differs from the one
    /// first hit, and holding gives Moved even without motion.
    /// </summary>
    private BBTouchEvent fakeMouse0Touch(int touchID, Vector2 inputPosition)
    {
        if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
        {
            return null;
        }
        BBTouchEvent e = touchWithID(touchID);
        if (e == null)
        {
            e = new BBTouchEvent(touchID, inputPosition, hitObjectFromScreenPosition(inputPosition), TouchPhase.Began, touchIndex++);
            _touchPoints.Add(e);
        }
        if (Input.GetMouseButtonDown(0))
        {
            e.phase = TouchPhase.Began;
            e.updateWithPosition(inputPosition);
            return e;
        }
        if (Input.GetMouseButtonUp(0))
        {
            e.phase = TouchPhase.Ended;
            e.updateWithPosition(inputPosition);
            if (e.touchedObject != hitObjectFromScreenPosition(inputPosition))
            {
                e.phase = TouchPhase.Canceled;
            }
            return e;
        }
        if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
        {
            e.phase = TouchPhase.Moved;
            e.updateWithPosition(inputPosition);
            return e;
        }
        e.phase = TouchPhase.Stationary;
        return e;
    }
    
    /// <summary>
    /// Appended, so it only receives raycasts when no earlier popup camera is registered.
    /// </summary>
    public void registerSlideInCamera(Camera cam)
    {
        popupCameras.Add(cam);
        hasPopup = true;
    }
    
    /// <summary>
    /// Inserted at the front, so the newest popup takes raycasts.
    /// </summary>
    public void registerPopupCamera(Camera cam)
    {
        popupCameras.Insert(0, cam);
        hasPopup = true;
    }
    
    public void deregisterPopupCamera(Camera cam)
    {
        popupCameras.Remove(cam);
        if (popupCameras.Count == 0)
        {
            hasPopup = false;
        }
    }
    
    /// <summary>
    /// Returns the first GameObject tagged "touchable" hit within cullingMask. With a popup
    /// registered only the front popup camera, then the first frame camera, are tried, and the
    /// cameras array is ignored; without one, frame cameras are not tried.
    /// </summary>
    private GameObject hitObjectFromScreenPosition(Vector2 screenPosition)
    {
        if (popupCameras.Count > 0)
        {
            Camera cam = popupCameras[0] as Camera;
            if (Physics.Raycast(cam.ScreenPointToRay(screenPosition), out hit, float.PositiveInfinity, cullingMask.value) && hit.transform.gameObject.tag == "touchable")
            {
                return hit.transform.gameObject;
            }
            if (frameCameras.Count > 0)
            {
                Camera cam2 = frameCameras[0] as Camera;
                if (Physics.Raycast(cam2.ScreenPointToRay(screenPosition), out hit, float.PositiveInfinity, cullingMask.value) && hit.transform.gameObject.tag == "touchable")
                {
                    return hit.transform.gameObject;
                }
            }
        }
        else
        {
            foreach (Camera cam in cameras)
            {
                if (Physics.Raycast(cam.ScreenPointToRay(screenPosition), out hit, float.PositiveInfinity, cullingMask.value) && hit.transform.gameObject.tag == "touchable")
                {
                    return hit.transform.gameObject;
                }
            }
        }
        return null;
    }
}
