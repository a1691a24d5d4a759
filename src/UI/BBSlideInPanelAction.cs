/*
 * Slides a target panel out from its starting local pose by an offset, and back again, on a click
 * or on BBCloseSettingsNotification. Start records the panel's pose. slide picks slideOutDistance
 * or slideOutDistanceTwoColumn by BBOrientationController's doubleColumn flag, stores the
 * endpoints in the lerp fields and animates through BBAnimationHelper.lerpMe; unslide animates
 * back. The smashPanel field makes an animation that finishes after an unslide shrink the panel to
 * 0.001 scale.
 */
using UnityEngine;
using System.Collections;

public class BBSlideInPanelAction : MonoBehaviour {
    
    public GameObject panelToPop;
    public float slideTime = 0.35f;
    /// <summary>
    /// Set as soon as slide or unslide starts, not when its animation ends.
    /// </summary>
    private bool isShowing = false;
    public bool showOnTouch = true; // can be added directly to the item with a button script
    public bool scalesByAspect = true;
	
	private Vector3 startRotation;
	public Vector3 endRotation;
	
	/// <summary>
	/// Offsets added to the recorded start position; the two-column offset applies when
	/// doubleColumn is true.
	/// </summary>
	public Vector3 slideOutDistance;
	public Vector3 slideOutDistanceTwoColumn;
	
	public float delay;
	
	private Vector3 startPosition;
	
	private Vector3 lerpStartPosition;
	private Vector3 lerpEndPosition;
	
	private Vector3 lerpStartRotation;
	private Vector3 lerpEndRotation;

	/// <summary>
	/// Each completion callback reads this when it fires, not when its animation started, so
	/// whichever of slide or unslide was called last decides whether the panel is shrunk.
	/// </summary>
	private bool smashPanel;
	
	void Start()
	{
		// Recorded once; every later slide and unslide uses this pose as home.
		startPosition = panelToPop.transform.localPosition;
		startRotation = panelToPop.transform.localEulerAngles;	
		
		BBNotificationServer.instance.addObserver(gameObject, "BBCloseSettingsNotification");
	}

    void OnClick()
    {
		if(!showOnTouch)
		{
			return;	
		}
        if (!isShowing)
        {
            // isShowing is set inside slide, once the delay has passed.
            Invoke("slide", delay);
        }
    }
	
	void BBCloseSettingsNotification()
	{
		if(isShowing)
		{
			unslide();	
		}
	}
	
    public void slide()
    {
		isShowing = true;
        // Restores full scale first, since a finished unslide leaves the panel at 0.001.
        panelToPop.transform.localScale = Vector3.one;
        panelToPop.BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
        lerpStartPosition = startPosition;
        // The end point is chosen on each slide, so a layout change between slides takes effect.
        if (BBOrientationController.instance.doubleColumn) {
            lerpEndPosition = startPosition + slideOutDistanceTwoColumn;
        } else {
            lerpEndPosition = startPosition + slideOutDistance;
        }
		lerpStartRotation = startRotation;
		lerpEndRotation = endRotation;

        var itemToSlide = panelToPop.transform;
        BBAnimationHelper.lerpMe(slideTime, (lerpValue) =>
        {
            itemToSlide.localPosition = Vector3.Lerp(lerpStartPosition, lerpEndPosition, lerpValue);
			itemToSlide.localEulerAngles = Vector3.Lerp(lerpStartRotation, lerpEndRotation, lerpValue);
        }, () => {
            itemToSlide.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
			if(smashPanel)
			{
				panelToPop.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
			}
        });
		Invoke("markPanel", 0.01f);
		// Cleared after lerpMe has started, so this slide's completion callback leaves the scale
		// at one.
		smashPanel = false;
    }
	
	public void unslide()
	{
		isShowing = false;
        // Starts from the panel's current position, so an unslide during a slide reverses from
        // wherever the panel is; the rotation, though, always starts from endRotation.
        lerpStartPosition = panelToPop.transform.localPosition;
        lerpEndPosition = startPosition;
		lerpStartRotation = endRotation;
		lerpEndRotation = startRotation;
        var itemToSlide = panelToPop.transform;
        BBAnimationHelper.lerpMe(slideTime, (lerpValue) =>
        {
            itemToSlide.localPosition = Vector3.Lerp(lerpStartPosition, lerpEndPosition, lerpValue);
			itemToSlide.localEulerAngles = Vector3.Lerp(lerpStartRotation, lerpEndRotation, lerpValue);
        }, () => {
            itemToSlide.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
			if(smashPanel)
			{
				panelToPop.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
			}
        });
		// Set after the animation starts; its completion callback then shrinks the panel once it
		// is back home.
		smashPanel = true;
	}
	
	public void markPanel()
	{
		panelToPop.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);	
	}

	
	/// <summary>
	/// Coroutine form of the same slide the lerpMe callbacks perform, driven by Time.time over
	/// slideTime.
	/// </summary>
	IEnumerator doLerpSlide(Transform itemToSlide)
	{
		float fStartTime = Time.time;
        float fLerpLength = slideTime;
        float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
        while (fCurrLerp <= 1.0f)
        {
            fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			itemToSlide.localPosition = Vector3.Lerp(lerpStartPosition, lerpEndPosition, fCurrLerp);
			itemToSlide.localEulerAngles = Vector3.Lerp(lerpStartRotation, lerpEndRotation, fCurrLerp);
            yield return null;
        }
		itemToSlide.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		if(smashPanel)
		{
			panelToPop.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		}
	}
}
