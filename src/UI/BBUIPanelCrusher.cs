/*
 * Hides and shows a panel by scale and activation. smashPanel shrinks it to 0.001 and deactivates
 * either the listed kidsToActivate or, when that array is empty, all children; unsmashPanel does
 * the reverse. Other components trigger these by sending the smashPanel and unsmashPanel messages,
 * and the panel starts out smashed once BBLateLoadHasCompleted arrives.
 */
using UnityEngine;

public class BBUIPanelCrusher : MonoBehaviour
{	
	public UIPanel clippingPanel;
	
	public GameObject[] kidsToActivate;
	
	public bool activateOnUnsmash = true;
	public bool deactivateOnSmash = true;
	
	public void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject, "BBLateLoadHasCompleted");
	}
	
	public void BBLateLoadHasCompleted()
	{
        smashPanel();
	}
    
    public void smash()
    {
        transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
    }

    public void unsmash()
    {
        transform.localScale = Vector3.one;
        gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
    }
	
	public void smashPanel()
	{
		smash();
		// With deactivateOnSmash off, the panel is only scaled down and its children stay active.
		if(!deactivateOnSmash)
		{
			return;	
		}
		if(kidsToActivate.Length > 0)
		{
			foreach(var kid in kidsToActivate)
			{
				kid.SetActive(false);
			}
		}
		else{
			gameObject.setChildrenActiveRecursively(false);
		}
		gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
	}
	
	public void unsmashPanel()
	{
		unsmash();
		if(!activateOnUnsmash)
		{
			return;
		}
		if(kidsToActivate.Length > 0)
		{
			foreach(var kid in kidsToActivate)
			{
				kid.SetActive(true);
			}
		}
		else{
			gameObject.setChildrenActiveRecursively(true);
		}
		
		gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		// Broadcast after reactivation, because BroadcastMessage skips inactive objects, so the
		// restored children also receive ResetPosition.
		gameObject.BroadcastMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
		
		if(clippingPanel != null)
		{
			// Only the x of the clip range is zeroed; its other components are kept.
			var clip = clippingPanel.clipRange;
			clip.x = 0; //so that drag doesnt freak out
			clippingPanel.clipRange = clip;
		}
	}
}
