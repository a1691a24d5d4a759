/*
 * Fades this renderer's material colour from startColor to endColor over fadeDuration seconds. The
 * fade starts after fadeDelay when fadeOnStart is set, or whenever startFade is called. Afterwards
 * it can tell children to deleteSprite and then destroy the object.
 */
using UnityEngine;
using System.Collections;

public class BBFade : MonoBehaviour {
    public bool fadeOnStart = false;
    public Color startColor = Color.gray;
    public Color endColor = Color.gray;
    public float fadeDuration = 1.0f;
    public float fadeDelay = 1.0f;
    public bool destroyAfterFade = true;
	// Use this for initialization
	void Start () {
        if (fadeOnStart) {
            Invoke("startFade", fadeDelay);
        }
	}
    public void startFade() {
        StartCoroutine(doFade(fadeDuration));
    }
    
    IEnumerator doFade(float duration) {
        float fStartTime = Time.time;
	    float fLerpLength = duration;
	    // t is elapsed / duration, so with 1 s the colour is midway at 0.5 s. The last pass has t
	    // just over 1, which Color.Lerp clamps, so the fade ends exactly on endColor.
	    float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
	    renderer.material.color = startColor;
	    while (fCurrLerp <= 1.0f) {
	        fCurrLerp = (Time.time - fStartTime) / fLerpLength;
	        renderer.material.color = Color.Lerp(startColor,endColor,fCurrLerp);
	        yield return null;
	    }
        if (destroyAfterFade) {
            gameObject.BroadcastMessage("deleteSprite", SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
        }
    }
}
