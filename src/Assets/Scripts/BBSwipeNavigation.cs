/*
 * Maps gesture messages to page notifications. Vertical swipes and a centre tap toggle the page
 * buttons. A left swipe or right tap flips forward, and a right swipe or left tap flips backward.
 */
using UnityEngine;

public class BBSwipeNavigation : MonoBehaviour {
	
	void swipeDown()
	{
		BBNotificationServer.instance.postNotification("BBTogglePageButtons");
	}
	
	void swipeUp()
	{
		BBNotificationServer.instance.postNotification("BBTogglePageButtons");
	}
	
	void tapCenter()
	{
		BBNotificationServer.instance.postNotification("BBTogglePageButtons");
	}
	
	
	void swipeLeft()
	{
		BBNotificationServer.instance.postNotification("BBFlipForward");
	}
	
	void tapRight()
	{
		BBNotificationServer.instance.postNotification("BBFlipForward");
	}
	

	
	void tapLeft()
	{
		BBNotificationServer.instance.postNotification("BBFlipBackward");
	}
		
	void swipeRight()
	{
		BBNotificationServer.instance.postNotification("BBFlipBackward");
	}
} 
