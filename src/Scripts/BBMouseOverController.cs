/*
 * Each frame tests Input.mousePosition against the stored screen rect of every registered
 * BBMouseOverArea and tells each area whether the mouse is inside it. Areas join through the
 * BBRegisterMouseArea notification.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBMouseOverController : MonoBehaviour {
    public List<GameObject> areaList;
	// Use this for initialization
	void Start () {
        // Start replaces the list, dropping any entries set in the inspector.
        areaList = new List<GameObject>();
        BBNotificationServer.instance.addObserver(gameObject,"BBRegisterMouseArea");
	}
    void Update () {
        foreach (GameObject area in areaList) {
            BBMouseOverArea thisArea = area.GetComponent<BBMouseOverArea>();
            if (thisArea != null) {
                Rect mouseSpace = thisArea.getScreenArea(false);
                if (mouseSpace.Contains(Input.mousePosition)) {
                    thisArea.doMouseOver();
                } else {
                    thisArea.doMouseExit();
                }
            }
        }
    }
    
    /// <summary>
    /// Objects without a BBMouseOverArea are ignored; repeated registrations of the same object are
    /// not filtered out.
    /// </summary>
    public void BBRegisterMouseArea(GameObject area) {
        BBMouseOverArea thisArea = area.GetComponent<BBMouseOverArea>();
        if (thisArea != null) {
            areaList.Add(area);
        }
    }
}
