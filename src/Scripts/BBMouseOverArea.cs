/*
 * Turns the mouse position into enter, stay and exit messages for target. Start projects the
 * collider's bounds to a screen rectangle and, after 0.25 s, posts itself as BBRegisterMouseArea
 * so that BBMouseOverController adds it to its list. The controller then calls doMouseOver or
 * doMouseExit every frame, and isMouseOver makes those calls send messages only when the state
 * changes.
 */
using UnityEngine;
using System.Collections;

public class BBMouseOverArea : MonoBehaviour {
    public Camera areaCamera;
    public Rect screenArea;
    public GameObject target;
    private bool isMouseOver = false;
    public string mouseEnterMessage = "doMouseEnter";
    public string mouseExitMessage = "doMouseExit";
    public string mouseStayMessage = "doMouseStay";
    public float stayDelay = 10.0f;
    
	// Use this for initialization
	void Start () {
        if (target == null) {
            target = gameObject;
        }
        getScreenArea(true);
        Invoke("registerArea", 0.25f);
	}
    
    IEnumerator mouseStay() {
        yield return new WaitForSeconds(stayDelay);
        target.SendMessage(mouseStayMessage, SendMessageOptions.DontRequireReceiver);
    }
    
    public void registerArea() {
        BBNotificationServer.instance.postNotification("BBRegisterMouseArea",gameObject);
    }
    
    /// <summary>
    /// With resetArea true and a collider present, the rect spans the projected min and max
    /// corners: min (100, 50) and max (300, 150) give x 100, y 50, width 200, height 100. Otherwise
    /// the stored rect is returned. The controller asks for that stored rect every frame, so the
    /// area follows the object only after another call with true.
    /// </summary>
    public Rect getScreenArea(bool resetArea) {
        if (resetArea && (collider != null)) {
            Vector3 minPoint = areaCamera.WorldToScreenPoint(collider.bounds.min);
            Vector3 maxPoint = areaCamera.WorldToScreenPoint(collider.bounds.max);
            
            screenArea = new Rect(minPoint.x,minPoint.y,maxPoint.x-minPoint.x,maxPoint.y-minPoint.y);
        }
        return screenArea;
    }
    
    /// <summary>
    /// Entering starts the stay timer, which sends mouseStayMessage once if the mouse is still
    /// inside after stayDelay seconds.
    /// </summary>
    public void doMouseOver() {
        if (!isMouseOver) {
            target.SendMessage(mouseEnterMessage, SendMessageOptions.DontRequireReceiver);
            isMouseOver = true;
            StartCoroutine("mouseStay");
        }
    }
    
    public void doMouseExit() {
        if (isMouseOver) {
            isMouseOver = false;
            target.SendMessage(mouseExitMessage, SendMessageOptions.DontRequireReceiver);
            // Stopping the coroutine by name cancels a stay message that has not been sent yet.
            StopCoroutine("mouseStay");
        }
    }
}
