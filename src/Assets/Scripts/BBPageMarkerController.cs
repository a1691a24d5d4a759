/*
 * Builds and positions a centred row of page-indicator markers and highlights the current page.
 * After late load it holds the centre marker plus four spawned ones. updateMarker spawns more when
 * pageCount needs them, spaces the first pageCount markers evenly around the origin, and
 * deactivates the rest. markerIndex is 1-based. It then broadcasts MarkAsChanged to refresh
 * widgets.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBPageMarkerController : MonoBehaviour {

    public GameObject markerPrefab;
	public BBPageMarker centerMarker;
	
    public int pageCount = 5;
    public int markerIndex = 4;
    public float markerSpacing = 20.0f;

    List<BBPageMarker> markers = new List<BBPageMarker> ();

    public void Start () {
        BBNotificationServer.instance.registerForLateLoad (this.gameObject);
    }

    public void lateLoad () {
        // The scene's centreMarker is always element 0, so it becomes the first dot.
        markers.Add (centerMarker);
        addNewMarker ();
        addNewMarker ();
        addNewMarker ();
        addNewMarker ();
        updateMarker ();
    }

    /// <summary>
    /// Scales the whole row down when the row, plus one extra spacing, reaches the screen width.
    /// Five pages at spacing 20 give 120; on a 100-pixel screen the scale becomes 100/120, about
    /// 0.83. When the row fits, the current scale is left as it is.
    /// </summary>
    public void checkWidth () {

        float totalWidth = pageCount * markerSpacing + markerSpacing;

        if(totalWidth < Screen.width){
            return;
        }

        float newScale = (float)Screen.width / totalWidth;

        transform.localScale = new Vector3(newScale, newScale, newScale);
        
    }

    public void addNewMarker () {
        GameObject newMarker = NGUITools.AddChild (this.gameObject, markerPrefab);
        newMarker.transform.parent = transform;

        BBPageMarker marker = newMarker.GetComponent (typeof(BBPageMarker)) as BBPageMarker;

        markers.Add (marker);
    }

    public void updateMarker () {

        checkWidth ();

        while (markers.Count < pageCount) {
            addNewMarker ();
        }

        Vector3 currentPosition = Vector3.zero;

        float tempSpacing = markerSpacing;

        // Compresses spacing so the outer markers span the game width less 10.
        if(tempSpacing * pageCount > BBGameScreen.Width()){
            tempSpacing = (BBGameScreen.Width() - 10f) / (pageCount -1);
        }

        // Starts half the row's span left of centre. Five markers at spacing 20 sit at -40, -20,
        // 0, 20 and 40.
        currentPosition.x = currentPosition.x - (tempSpacing * ((pageCount - 1) / 2f));

        for (int i = 0; i < pageCount; i++) {
            markers [i].gameObject.SetActive (true);
            markers [i].gameObject.transform.localPosition = currentPosition;
            currentPosition.x += tempSpacing;
			
            // markerIndex counts from 1; the default of 4 lights the fourth marker.
            if (i == markerIndex - 1) {
				markers[i].setIsMarker(true);
            } else {
				markers[i].setIsMarker(false);
			}

        }

        for (int i = pageCount; i < markers.Count; i++) {
            markers [i].gameObject.SetActive (false);
        }

        // A single page hides its only marker.
        if (pageCount == 1) {
            markers [0].gameObject.SetActive (false);
        }

        gameObject.BroadcastMessage ("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
    }



}
