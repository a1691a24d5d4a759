/*
 * Fades a full-screen colour through the renderer's material alpha. startFade keeps its objects
 * alive across a scene load and fades to opaque. OnLevelWasLoaded logs the load time stamped in
 * PlayerPrefs, fades back to transparent, then destroys the camera, itself and its parent.
 */
using UnityEngine;
using System.Collections;

public class BBFader : MonoBehaviour
{
	public	bool		isAnimating;
	public	Camera		myCamera;
	public	bool		destroyAfterFade;
	public	Color		color = Color.black;
	public	float		fadeOutTime = 0.6f;
	public	float		fadeInTime = 0.6f;
	public	float		animFPS = 30.0f;
	
	public void startFade() {

		DontDestroyOnLoad(transform.parent.gameObject);
		DontDestroyOnLoad(gameObject);		
		DontDestroyOnLoad(myCamera);
		StartCoroutine(doFade(fadeOutTime, 0, 1));
	}
	
	void OnLevelWasLoaded(int level) {
		Debug.Log("level was loaded!" + Time.realtimeSinceStartup);
		float sceneReadTime = Time.realtimeSinceStartup;
		float startTime = PlayerPrefs.GetFloat("BBSceneLoadTimeStart");
		float diff = sceneReadTime - startTime;
		Debug.Log("level load time:" + diff);		
		startFadeIn(true);
	}

	public void startFadeIn(bool destroy) {
		destroyAfterFade = destroy;
		StartCoroutine(doFade(fadeInTime, 1, 0));
	}
	
	IEnumerator doFade(float duration, float start, float finish) {
		isAnimating = true;
		float fStartTime = Time.time;
		float fLerpLength = duration;
		float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
				
		Color currentColor = color;
		currentColor.a = start;
		renderer.material.color = currentColor;
		
		// The last pass computes a fraction above 1, e.g. 0.63 s into a 0.6 s fade gives 1.05.
		// Mathf.Lerp clamps it, so alpha ends exactly at finish.
		while (fCurrLerp <= 1) {
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			currentColor.a = Mathf.Lerp(start, finish, fCurrLerp);
			renderer.material.color = currentColor;
			yield return null;
		}

		isAnimating = false;
		if (destroyAfterFade) {
			Destroy(myCamera);
			Destroy(gameObject);
			// Destroy takes effect at the end of the frame, so transform.parent is still reachable
			// here.
			Destroy(transform.parent.gameObject);
		}
	}
}
