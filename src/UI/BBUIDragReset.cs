/*
 * Remembers this object's local position at Start and restores it whenever
 * BBResetDragPositionNotification arrives, undoing any dragging since then.
 */
using UnityEngine;

public class BBUIDragReset : MonoBehaviour
{
	private Vector3 startPosition;
	
	private void Start()
	{
		startPosition = transform.localPosition;
		BBNotificationServer.instance.addObserver(gameObject, "BBResetDragPositionNotification");
	}
	
	private void BBResetDragPositionNotification()
	{
		transform.localPosition = startPosition;	
	}
}
