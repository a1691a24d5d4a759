/*
 * Pans and pinch-zooms the object it sits on by changing its position and localScale from touch or
 * mouse input, then eases it so the first BBZoomSimple tile's edges do not pull inside the camera
 * view. Update picks one handler per frame: two touches zoom, one touch or the left mouse button
 * drags, and touchDown marks that the next frame only records a starting point. Releases and
 * finished zoom tweens call needToRecenter, which starts a 0.25 s position tween. The
 * BBDisableZoomer and BBEnableZoomer notifications turn it all off and on.
 */
using UnityEngine;
using System.Collections;

public class BBZoomToucher : MonoBehaviour {
	
	/// <summary>
	/// Positions from the previous frame, not from the first press; each frame compares against
	/// them and then overwrites them.
	/// </summary>
	private Vector2 touchDown1;
	
	private Vector2 touchDown2;
	
	private Vector3 mouseDown;
	
	public float touchScaleFactor = 0.01f;
	
	public float scaleMoveFactor = 0.1f;
	
	public float minViewScale = 1.5f;
	
	public float minScale = 2.0f;
	
	public float maxScale = 102.0f;
	
	public bool singleTouch;
	
	public bool multiTouch;
	
	/// <summary>
	/// True when no gesture is in progress; only the idle branch of Update sets it back.
	/// </summary>
	public bool touchDown = true;
	
    public bool zoomDone;
    
	bool doZoom = true;
	
	/// <summary>
	/// Fractions of the collider size that the image fills horizontally and vertically; Start
	/// replaces the default when a config exists.
	/// </summary>
	Vector2 offsetFactor = new Vector2(0.8339844f, 0.867f);
	
	void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject, "BBDisableZoomer");
		BBNotificationServer.instance.addObserver(gameObject, "BBEnableZoomer");
        
        if (BBConfigManager.instance != null)
        {
            Vector2 imageSize = (Vector2)BBConfigManager.instance.vector2ForKey("BBMAP_RESOLUTION");
            int texSize = 256;
            // Finds the smallest power of two from 256 that exceeds both dimensions: for 1000 by
            // 600 it goes 256, 512, 1024, giving factors about 0.977 and 0.586.
            while (texSize <= imageSize.x || texSize <= imageSize.y)
            {
                texSize *= 2;
            }
            offsetFactor = new Vector2(imageSize.x/texSize, imageSize.y/texSize);
        }
	}
	
	public void BBDisableZoomer()
	{
		doZoom = false;
	}
	
	public void BBEnableZoomer()
	{
		doZoom = true;
	}
	
	void Update() 
	{
		if (!doZoom)
		{
			return;
		}
		
		if (Input.GetMouseButtonUp(0) 
		    || (Input.touchCount >= 1 && Input.touches[0].phase == TouchPhase.Ended))
		{
			needToRecenter();
		}
		// After a pinch multiTouch stays true until all input stops, so lifting one finger does
		// not start a drag.
		if (Input.touchCount > 1)
		{
			handleMultiTouch();
		}
		else if (Input.touchCount > 0)
		{
			handleSingleTouch();
		}	
		else if (Input.touchCount == 0 && zoomDone)
		{
			needToRezoom();
		}
		else if (Input.GetMouseButton(0))
		{
			handleSingleMouse();
		}
		else
		{
			touchDown = true;
			singleTouch = false;
			multiTouch = false;
		}
	}
	
	public void needToRezoom()
	{
        zoomDone = false;
	}
	
	/// <summary>
	/// Steps x and y scale toward endScale each frame, then recenters; Mathf.Lerp clamps, so the
	/// last step, where the fraction passes 1, lands exactly on endScale.
	/// </summary>
	IEnumerator tweenZoom(float endScale, float duration)
	{
	    float fStartTime = Time.time;
	    float fLerpLength = duration;
	    float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		float startScale =  transform.localScale.x;
        while (fCurrLerp <= 1.0f)
        {
          	fCurrLerp = (Time.time - fStartTime) / fLerpLength;	
        	Vector3 localScale = new Vector3(Mathf.Lerp(startScale, endScale, fCurrLerp), Mathf.Lerp(startScale, endScale, fCurrLerp), transform.localScale.z);
        	transform.localScale = localScale;
        	yield return null;
        }
        needToRecenter();
	}
	
	IEnumerator tweenClickZoom(float endScale, float duration)
	{
	    float fStartTime = Time.time;
	    float fLerpLength = duration;
	    float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		float startScale =  transform.localScale.x;
        while (fCurrLerp <= 1.0f)
        {
          	fCurrLerp = (Time.time - fStartTime) / fLerpLength;	
        	Vector3 localScale = new Vector3(Mathf.Lerp(startScale, endScale, fCurrLerp), Mathf.Lerp(startScale, endScale, fCurrLerp), transform.localScale.z);
        	transform.localScale = localScale	;
        	yield return null;
        }
        // A click zoom ending below minViewScale eases back up to it, and that tween recenters.
        if (transform.localScale.x < minViewScale)
        {
        	StartCoroutine(tweenZoom(minViewScale, 0.25f));
        }
        else
        {
        	needToRecenter();
        }	
	}
	
	/// <summary>
	/// Checks four edges in viewport space: the tile's left edge must reach x 0, its image right
	/// edge x 1, its top y 1 and its image bottom y 0. Each gap adds a world-space correction, and
	/// the sum is tweened to.
	/// </summary>
	public void needToRecenter()
	{
		BBZoomSimple zoomer = GetComponent<BBZoomSimple>();
		if (zoomer == null)
		{
			return;
		}
		GameObject tile = zoomer.getZoomTile(0);
		Vector3 newPosition = transform.position;
		Vector3 screenPosition = Camera.main.WorldToViewportPoint(tile.renderer.bounds.min);
		if (screenPosition.x > 0.0f)
		{
			screenPosition.x = 0.0f;
			newPosition += Camera.main.ViewportToWorldPoint(screenPosition) - tile.renderer.bounds.min;
		}
		screenPosition = Camera.main.WorldToViewportPoint(tile.renderer.bounds.min + zoomer.collider.bounds.size*offsetFactor.x);
		if (screenPosition.x < 1.0f)
		{
			screenPosition.x = 1.0f;
			newPosition += Camera.main.ViewportToWorldPoint(screenPosition) - (tile.renderer.bounds.min + zoomer.collider.bounds.size*offsetFactor.x);
		}
		screenPosition = Camera.main.WorldToViewportPoint(tile.renderer.bounds.max);
	
		if (screenPosition.y < 1.0f)
		{
			screenPosition.y = 1.0f;
			newPosition += Camera.main.ViewportToWorldPoint(screenPosition) - tile.renderer.bounds.max;
		}
		
		screenPosition = Camera.main.WorldToViewportPoint(tile.renderer.bounds.max - zoomer.collider.bounds.size*offsetFactor.y);
		if (screenPosition.y > 0.0f)
		{
			screenPosition.y = 0.0f;
			newPosition += Camera.main.ViewportToWorldPoint(screenPosition) - (tile.renderer.bounds.max - zoomer.collider.bounds.size*offsetFactor.y);
		}
		StartCoroutine(tween(newPosition, transform.eulerAngles, 0.25f));
	}
	
	
	/// <summary>
	/// Lerps local position and Euler angles together; the clamped Lerp makes the last frame land
	/// on the targets.
	/// </summary>
	IEnumerator tween(Vector3 endPos, Vector3 endRot, float duration)
	{
	    float fStartTime = Time.time;
	    float fLerpLength = duration;
	    float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		Vector3 startPos = transform.localPosition;
		Vector3 startRot = transform.eulerAngles;
        while (fCurrLerp <= 1.0f)
        {
          	fCurrLerp = (Time.time - fStartTime) / fLerpLength;	
        	transform.localPosition = Vector3.Lerp(startPos, endPos, fCurrLerp);
            transform.eulerAngles = Vector3.Lerp(startRot, endRot, fCurrLerp);            
   			yield return null;
        }
	}
	
	/// <summary>
	/// The first frame only records the point; later frames move the object by the world distance
	/// the pointer moved since the previous frame.
	/// </summary>
	public void handleSingleMouse()
	{
		if (touchDown)
		{
			mouseDown = Input.mousePosition;
			touchDown = false;	
		}
		else
		{
			Vector3 newMouse = Input.mousePosition;
			Vector3 touchOrigin = Camera.main.ScreenToWorldPoint(mouseDown);
			Vector3 newTouch = Camera.main.ScreenToWorldPoint(newMouse);
			Vector3 moveDelta = newTouch - touchOrigin;
			transform.Translate(moveDelta.x, moveDelta.y, 0.0f);
			mouseDown = newMouse;
		}
	}
	
	public void handleSingleTouch()
	{
		if (multiTouch) 
		{
			return;
		}
		singleTouch = true;
		Touch one = Input.GetTouch(0);
		if (touchDown)
		{
			touchDown1 = one.position;
			touchDown = false;	
		}
		else
		{
			Vector2 newTouch1 = one.position;
			Vector2 oldTouch1 = touchDown1;
			
			Vector3 worldNewTouch1 = Camera.main.ScreenToWorldPoint(new Vector3(newTouch1.x, newTouch1.y, 0));
			Vector3 worldOldTouch1 = Camera.main.ScreenToWorldPoint(new Vector3(oldTouch1.x, oldTouch1.y, 0));
			
			Vector3 moveDelta = worldNewTouch1 - worldOldTouch1;
			transform.Translate(moveDelta.x, moveDelta.y, 0.0f);
			
			touchDown1 = one.position;
		}
	}
	
	/// <summary>
	/// Scale factor is current finger distance over last frame's, clamped so x scale stays between
	/// minScale and maxScale. At scale 10 with fingers going from 100 to 120 px apart the factor is
	/// 1.2 and the scale 12; at 100 the same pinch is limited to 102/100.
	/// </summary>
	public void handleMultiTouch()
	{
		multiTouch = true;
        Touch one = Input.GetTouch(0);
        Touch two = Input.GetTouch(1);

        if (touchDown)
        {
            touchDown1 = one.position;
            touchDown2 = two.position;
            touchDown = false;
        }
        else
        {
          
            float oldTouchDistance = (touchDown1-touchDown2).magnitude;
            float currentTouchDistance = (one.position - two.position).magnitude;
			// Coinciding fingers would divide by zero.
			if (oldTouchDistance == 0)
			{
				return;
			}
            float scaleFactor = currentTouchDistance/oldTouchDistance;
			
			// compute how much to zoom, and check if it's within min/max
			Vector3 scaleVector = transform.localScale;
			if (transform.localScale.x*scaleFactor < minScale)
			{
				scaleFactor = minScale/scaleVector.x;
			}
			if (transform.localScale.x*scaleFactor > maxScale)
			{
				scaleFactor = maxScale/scaleVector.x;
			}
			scaleVector.x*=scaleFactor;
			scaleVector.y*=scaleFactor;
			transform.localScale = scaleVector;
			
			// At a limit, or with no change, the previous positions are kept, so the next frame
			// measures from them.
			if (scaleFactor == 1.0f)
			{
				return;
			}
			Vector3 newTouch1 = Camera.main.ScreenToWorldPoint((Vector3)touchDown1);
			Vector3 newTouch2 = Camera.main.ScreenToWorldPoint((Vector3)touchDown2);
			newTouch1.z = transform.position.z;
			newTouch2.z = transform.position.z;
			Vector3 okFilthyHack = Vector3.Lerp(newTouch1, newTouch2, 0.5f);
		
			Vector3 lineToCenter = transform.position - okFilthyHack;
			
			float newMagnitude = lineToCenter.magnitude*scaleFactor;

			// Scaling the offset from the finger midpoint by the same factor keeps that midpoint
			// over the same content while zooming.
			transform.Translate(lineToCenter.normalized*newMagnitude - lineToCenter);
			
            zoomDone = true;
            touchDown1 = one.position;
            touchDown2 = two.position;
        }
	}
	
	
	public void zoomIn()
	{
		handleClickZoom(transform.localScale.x*1.5f);
	}
	
	public void zoomOut()
	{
		handleClickZoom(transform.localScale.x/1.5f);
	}
	
	/// <summary>
	/// Values below minScale become minViewScale and values above maxScale become maxScale; zooming
	/// out from 2.5 gives about 1.67, which becomes 1.5 with the defaults.
	/// </summary>
	public void handleClickZoom(float scale)
	{
		if (scale < minScale)
		{
			scale = minViewScale;
		}
		
		if (scale > maxScale)
		{
			scale = maxScale;
		}
		StartCoroutine(tweenClickZoom(scale, 0.25f));
	}
}
