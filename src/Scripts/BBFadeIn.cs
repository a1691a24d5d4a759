/*
 * Makes a TextMesh's font material fully transparent at start, then after fadeDelay raises its
 * alpha from 0 to 1 over fadeTime seconds.
 */
using UnityEngine;
using System.Collections;

public class BBFadeIn : MonoBehaviour {
    private TextMesh theText;
    public float fadeTime = 1.0f;
    public float fadeDelay = 1.0f;
    public float animFPS = 30.0f;
	// Use this for initialization
	void Start () {
        theText = GetComponent(typeof(TextMesh)) as TextMesh;
        // The alpha is set on the font's material rather than this object's own, so other text
        // drawn with that font material changes with it.
        Color c = theText.font.material.color;
        c.a = 0.0f;
        theText.font.material.color = c;
        Invoke("startFade", fadeDelay);
	}
    public void startFade() {
        StartCoroutine(doFade());
    }
    IEnumerator doFade() {
        float fStartTime = Time.time;
	    float fLerpLength = fadeTime;
	    float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
	    Color currentColor = theText.font.material.color;
	    currentColor.a = 0;
	    while (fCurrLerp <= 1.0f) {
	        fCurrLerp = (Time.time - fStartTime) / fLerpLength;
	        // Example with fadeTime 1: alpha is 0.5 after half a second, and t above 1 is clamped,
	        // so it ends fully opaque.
	        currentColor.a = Mathf.Lerp(0.0f,1.0f,fCurrLerp);
	        theText.font.material.color = currentColor;
	        yield return null;
	    }
    }
}
