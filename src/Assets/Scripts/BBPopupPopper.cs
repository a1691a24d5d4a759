/*
 * Animates a camera's viewport rect to pop a view open and closed. startPopup saves the camera's
 * rect. The view then grows over duration1 from a tiny box at the screen centre to 1.2 times that
 * rect, centred, and settles to the saved rect over duration2. Unpop runs the reverse: it swells
 * from the saved rect to the enlarged one over duration2, then collapses to the centre over
 * duration1. It then sends unpopDidFinish to the given object and destroys this one. Unpop
 * animates from the rect saved by startPopup, so startPopup must have run on this component first.
 * Each step advances once per frame.
 */
using UnityEngine;
using System.Collections;

public class BBPopupPopper : MonoBehaviour
{
	public Camera cameraToPop;
	public bool popupAtStart;
	
	private Rect viewRect;
	
	public float duration1 = .750f;
	public float duration2 = .250f;
	
	public float animFPS = 30;
	
	void Start(){
		if(popupAtStart){
			startPopup();
		}
	}
	
	public void startPopup(){
		// Saved before the coroutine changes cameraToPop.rect.
		viewRect = cameraToPop.rect;
		StartCoroutine(doPopup());
	}
	
	public void startUnpopSelf(){
		startUnpop(gameObject);
	}
	
	public void startUnpop(GameObject notificationDelegate){
		StartCoroutine(doUnpop(notificationDelegate));
	}
	
	IEnumerator doPopup(){
		float startLeft = 0.5f;
		float startTop = 0.5f;
		float startWidth = 0.001f;
		float startHeight = 0.001f;
		
		// The enlarged rect is centred on the screen whatever the saved position. Width 0.8 and
		// height 0.6 give 0.96 by 0.72, with left 0.02 and top 0.14.
		float bigWidth = viewRect.width * 1.2f;
		float bigHeight = viewRect.height * 1.2f;
		
		float bigLeft = (1.0f - bigWidth) / 2.0f;
		float bigTop = (1.0f - bigHeight) / 2.0f;
		
		float left = 0.5f;
		float top = 0.5f;
		float width = 0.001f;
		float height = 0.001f;
		
		float fStartTime = Time.time;
		float fLerpLength = duration1;
		// Progress is elapsed time over duration, so the animation length does not depend on frame
		// rate.
		float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		
		// The last pass sees progress above 1. Mathf.Lerp clamps its t, so that pass writes the
		// exact end rect before the loop exits.
		while(fCurrLerp <= 1.0f){
						
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			
			left = Mathf.Lerp(startLeft, bigLeft, fCurrLerp);
			top = Mathf.Lerp(startTop, bigTop, fCurrLerp);
			height = Mathf.Lerp(startHeight, bigHeight, fCurrLerp);
			width = Mathf.Lerp(startWidth, bigWidth, fCurrLerp);
			
			cameraToPop.rect = new Rect(left, top, width, height);
			
			yield return null;
		}
		
		// The second phase restarts the clock, so the settle takes duration2 on its own.
		fStartTime = Time.time;
		fLerpLength = duration2;
		fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		
		while(fCurrLerp <= 1.0f){
						
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
									
			left = Mathf.Lerp(bigLeft, viewRect.x, fCurrLerp);
			top = Mathf.Lerp(bigTop, viewRect.y, fCurrLerp);
			height = Mathf.Lerp(bigHeight, viewRect.height, fCurrLerp);
			width = Mathf.Lerp(bigWidth, viewRect.width, fCurrLerp);
			
			cameraToPop.rect = new Rect(left, top, width, height);
			
			yield return null;
		}
			
	}
	
	IEnumerator doUnpop(GameObject notificationDelegate){
		float startLeft = 0.5f;
		float startTop = 0.5f;
		float startWidth = 0.001f;
		float startHeight = 0.001f;
		
		float bigWidth = viewRect.width * 1.2f;
		float bigHeight = viewRect.height * 1.2f;
		
		float bigLeft = (1.0f - bigWidth) / 2.0f;
		float bigTop = (1.0f - bigHeight) / 2.0f;
		
		float left = 0.5f;
		float top = 0.5f;
		float width = 0.001f;
		float height = 0.001f;
		
		float fStartTime = Time.time;
		float fLerpLength = duration2;
		float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		
		while(fCurrLerp <= 1.0f){
						
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			
						
			left = Mathf.Lerp(viewRect.x, bigLeft, fCurrLerp);
			top = Mathf.Lerp(viewRect.y, bigTop, fCurrLerp);
			height = Mathf.Lerp(viewRect.height, bigHeight, fCurrLerp);
			width = Mathf.Lerp(viewRect.width, bigWidth, fCurrLerp);
			
			cameraToPop.rect = new Rect(left, top, width, height);
			
			yield return null;
		}
		
		fStartTime = Time.time;
		fLerpLength = duration1;
		fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		
		while(fCurrLerp <= 1.0f){
						
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			
			left = Mathf.Lerp(bigLeft, startLeft, fCurrLerp);
			top = Mathf.Lerp(bigTop, startTop, fCurrLerp);
			height = Mathf.Lerp(bigHeight, startHeight, fCurrLerp);
			width = Mathf.Lerp(bigWidth, startWidth, fCurrLerp);
			
			cameraToPop.rect = new Rect(left, top, width, height);
			
			yield return null;
		}
		
		// DontRequireReceiver lets a delegate without an unpopDidFinish handler be passed.
		notificationDelegate.SendMessage("unpopDidFinish", SendMessageOptions.DontRequireReceiver);
	
		// The component's own object is removed once the collapse finishes, even when another
		// object was notified.
		Destroy(gameObject);
	
	}
		
		
}
