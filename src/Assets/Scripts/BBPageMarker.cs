/*
 * Page indicator dot. The current page uses activeColor at its original scale. Other pages use
 * inactiveColor at the scale times inactiveScaleFactor, so 0.7 of the size by default.
 */
using UnityEngine;

public class BBPageMarker : MonoBehaviour {

	public UISprite sprite;
	private Vector3 originalScale;

	public Color activeColor = Color.white;
	public Color inactiveColor = Color.grey;
	public float inactiveScaleFactor = 0.7f;

    // Use this for initialization
	void Awake () {
		sprite = GetComponent<UISprite> ();
		// Cached in Awake so repeated setIsMarker calls scale from the original size, not from an
		// already reduced one.
		originalScale = transform.localScale;
	}
	
	public void setIsMarker(bool isMarker){
		if(isMarker){
			sprite.color = activeColor;
			transform.localScale = originalScale;
		} else {
			sprite.color = inactiveColor;
			transform.localScale = originalScale * inactiveScaleFactor;
		}

	}
}
