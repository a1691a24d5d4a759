/*
 * Base class for the items a line places: widths come from renderer bounds, the relative width
 * divides out the world x scale, and roundToPosition snaps x and y to whole units.
 */
using UnityEngine;

public class BBLayoutItem : MonoBehaviour {
	public bool isWord = true;
	
	public virtual float wordWidth () {
		return renderer.bounds.size.x;
	}
	
	public virtual void adjustVerticalPlacement() {
		
	}
	
	public virtual float relativeWordWidth () {
		return renderer.bounds.size.x / transform.lossyScale.x;
	}
	
	public void roundToPosition(Vector3 pos) {
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		transform.localPosition = pos;
	}
}
