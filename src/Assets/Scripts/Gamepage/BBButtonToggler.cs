/*
 * Slides a group of page buttons between its resting position and an offset position in response
 * to notifications. Start records the local position as the hidden spot and registers for the
 * toggle and hide notifications. The toggle flips the shared isOutOfView flag after each move,
 * while the hide only acts when the buttons are showing.
 */
using UnityEngine;

public class BBButtonToggler : MonoBehaviour 
{
	public bool nonGamebook = false;
	bool isOutOfView = true;
	public Vector3 movementDistance = Vector3.zero;
	public float duration = 0.35f;

	Vector3 startingPosition;

	void Start()
	{
		startingPosition = this.transform.localPosition;
		BBNotificationServer.instance.addObserver(this.gameObject, "BBTogglePageButtons");
		BBNotificationServer.instance.addObserver(this.gameObject, "BBHidePageButtons");
	}

	public void BBHidePageButtons()
	{
		if(isOutOfView)
		{
			return;
		}

		slideOut();
		isOutOfView = !isOutOfView;
	}

	public void slideOut()
	{
		this.transform.localPositionTo(duration, startingPosition, false);
	}
	
	public void slideIn()
	{
		// Slide in only when this toggler's nonGamebook setting matches the controller's current
		// book mode.
		if(nonGamebook)
		{
			if(BBGameController.instance.nonGameBook == false) { return; }
		}
		else
		{
			if(BBGameController.instance.nonGameBook == true) { return; }
		}
	
		// The shown position is the hidden position plus movementDistance.
		Vector3 myDest = startingPosition;
		myDest += movementDistance;

		this.transform.localPositionTo(duration, myDest, false);
	}

	public virtual void BBTogglePageButtons()
	{
		if(isOutOfView)
		{
			slideIn();
		}
		else
		{
			slideOut();
		}
		
		isOutOfView = !isOutOfView;
	}

	public void loadAndPlay(string clipName)
	{
		animation.clip = animation.GetClip(clipName);
		animation.Rewind();
		animation.Play();
	}

}
