using UnityEngine;

/// <summary>
/// Slides a tweet button in when the last page of a section that has a tweet is reached, and slides
/// it back out on any page-button notification. isOutOfView tracks the position so each slide runs
/// only from the opposite state. Observers are registered only on the iPhone player, so on other
/// platforms the button never moves.
/// </summary>
public class BBTwitterButtonToggler : MonoBehaviour {
	Vector3 startingPosition;
	public Vector3 movementDistance = Vector3.zero;
	public float duration = 0.35f;
	
	bool isOutOfView  = true;
	
	void Start () {
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		// The home position is recorded before any slide, and slideOut always returns to it.
		startingPosition = transform.localPosition;
		BBNotificationServer.instance.addObserver(gameObject, "BBLastPageInSectionReached");
		BBNotificationServer.instance.addObserver(gameObject, "BBHidePageButtons");
		BBNotificationServer.instance.addObserver(gameObject, "BBShowPageButtons");
		BBNotificationServer.instance.addObserver(gameObject, "BBTogglePageButtons");
	}
	
	public void BBTogglePageButtons()
	{
		// The toggle, show and hide notifications all slide the button out.
		BBHidePageButtons();	
	}
	
	public void BBShowPageButtons()
	{
		BBHidePageButtons();	
	}
	
	public void BBLastPageInSectionReached()
	{
		if(! BBGameController.instance.section.hasTweet)
		{
			return;
		}
		
		if(isOutOfView)
		{
			slideIn();
			// The flag changes only when a slide actually runs, so repeated notifications in the
			// same state do nothing.
			isOutOfView = ! isOutOfView;	
		}
	}
	
	public void BBHidePageButtons()
	{
		if(isOutOfView)
		{
			return;	
		}
		
		slideOut();
		isOutOfView = ! isOutOfView;	
	}
	
	public void slideOut()
	{
        transform.localPositionTo(duration, startingPosition);
	}
	
	public void slideIn()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			return;	
		}
		
		Vector3 slideInPosition = startingPosition;
		// The in-view position is the starting position offset by movementDistance, which is zero
		// unless set in the inspector.
		slideInPosition += movementDistance; 
        transform.localPositionTo(duration, slideInPosition);
	}
}
