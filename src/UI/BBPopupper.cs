/*
 * Runs pop-in and pop-out scale animations as coroutines on a component found by the object name
 * PopupPopper, which its Start assigns. The static helpers look that object up on each call and
 * forward to lerpPopup or lerpUnPopup, which start doLerpPopup or doLerpUnpop. Pop-in grows the
 * item from 0.001 to 1.1 over time1, then settles it to 1 over time2. Pop-out swells from 1 to 1.1
 * over time1, then shrinks to 0.001 over time2. Unsmash and smash messages bracket these
 * animations, so a BBUIPanelCrusher on the item shows its contents before growing and hides them
 * after shrinking.
 */
using UnityEngine;
using System.Collections;
public class BBPopupper : MonoBehaviour {

    // singleton..
    // should have one of these in each menu..

    public static void lerpPop(Transform itemToPop)
    {
        // The lookup depends on Start having renamed this object; GameObject.Find returns only an
        // active object with that exact name.
        GameObject theGameObject = GameObject.Find("PopupPopper");
        BBPopupper myPopupper = theGameObject.GetComponent<BBPopupper>();
        // Default timings: 0.15 s to grow to the overshoot, then 0.03 s to settle back.
        myPopupper.lerpPopup(itemToPop, 0.15f, 0.03f);
    }

    public static void lerpUnpop(Transform itemToPop)
    {
        GameObject theGameObject = GameObject.Find("PopupPopper");
        BBPopupper myPopupper = theGameObject.GetComponent<BBPopupper>();
        // Unpop reverses the split: a 0.03 s swell, then a 0.15 s shrink.
        myPopupper.lerpUnPopup(itemToPop, 0.03f, 0.15f);
    }

    public static void lerpPop(Transform itemToPop, float time1, float time2)
    {
        GameObject theGameObject = GameObject.Find("PopupPopper");
        BBPopupper myPopupper = theGameObject.GetComponent<BBPopupper>();
        myPopupper.lerpPopup(itemToPop, time1, time2);
    }

    public static void lerpUnpop(Transform itemToPop, float time1, float time2)
    {
        GameObject theGameObject = GameObject.Find("PopupPopper");
        BBPopupper myPopupper = theGameObject.GetComponent<BBPopupper>();
        myPopupper.lerpUnPopup(itemToPop, time1, time2);
    }

	void Start () {
        name = "PopupPopper";
	}

    public void lerpPopup(Transform itemToPop, float time1, float time2)
    {
        StartCoroutine(doLerpPopup(itemToPop, time1, time2));

    }

    public void lerpUnPopup(Transform itemToPop, float time1, float time2)
    {
        StartCoroutine(doLerpUnpop(itemToPop, time1, time2));
    }

    IEnumerator doLerpPopup(Transform itemToPop, float time1, float time2)
    {

        // SendMessage reaches only the item's own components, while updateDisplay is broadcast to
        // every descendant so labels can resize before they become visible.
        itemToPop.gameObject.SendMessage("unsmashPanel", SendMessageOptions.DontRequireReceiver);
        itemToPop.gameObject.BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);

        // 0.001 is the same near-zero scale that smashing uses for hidden panels.
        float startScale = 0.001f;
        float scale = 0.001f;
        float fStartTime = Time.time;
        float fLerpLength = time1;
        float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
        // fCurrLerp is recomputed after the check, so the last pass runs with a value a little
        // above 1; Mathf.Lerp clamps it, so the scale ends exactly at 1.1. Example: with time1
        // 0.15 and 0.075 s elapsed, fCurrLerp is 0.5 and the scale is about 0.55.
        while (fCurrLerp <= 1.0f)
        {
            fCurrLerp = (Time.time - fStartTime) / fLerpLength;
            scale = Mathf.Lerp(startScale, 1.1f, fCurrLerp);
            itemToPop.localScale = new Vector3(scale, scale, scale);
			itemToPop.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
            yield return null;
        }
		// The settle phase below marks the panel only once, at its end, rather than every frame.
		itemToPop.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);

        // The clock restarts so the second fraction runs from 0 to 1 over time2.
        fStartTime = Time.time;
        fLerpLength = time2;
        fCurrLerp = (Time.time - fStartTime) / fLerpLength;
        while (fCurrLerp <= 1.0f)
        {
            fCurrLerp = (Time.time - fStartTime) / fLerpLength;
            scale = Mathf.Lerp(1.1f, 1f, fCurrLerp);
            itemToPop.localScale = new Vector3(scale, scale, scale);
            yield return null;
        }
		itemToPop.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
    }

    
      IEnumerator doLerpUnpop(Transform itemToPop, float time1, float time2)
    {
        float startScale = 1f;
        float scale = 1f;
        float fStartTime = Time.time;
        float fLerpLength = time1;
        float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
        while (fCurrLerp <= 1.0f)
        {
            fCurrLerp = (Time.time - fStartTime) / fLerpLength;
            scale = Mathf.Lerp(startScale, 1.1f, fCurrLerp);
            itemToPop.localScale = new Vector3(scale, scale, scale);
			itemToPop.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
            yield return null;
        }
 		itemToPop.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);


        fStartTime = Time.time;
        fLerpLength = time2;
        fCurrLerp = (Time.time - fStartTime) / fLerpLength;
        while (fCurrLerp <= 1.0f)
        {
            fCurrLerp = (Time.time - fStartTime) / fLerpLength;
            // Shrinks to the same 0.001 scale that pop-in starts from.
            scale = Mathf.Lerp(1.1f, 0.001f, fCurrLerp);
            itemToPop.localScale = new Vector3(scale, scale, scale);
            yield return null;
        }
		
		
		// smashPanel is sent only after the shrink completes, to the item's own components.
		itemToPop.gameObject.SendMessage("smashPanel", SendMessageOptions.DontRequireReceiver);
    }
	
}
