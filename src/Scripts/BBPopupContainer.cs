/*
 * Closes a popup: closePopup or a bookmarkUsed notification asks frameCamera to start its unpop,
 * and the unpopDidFinish notification tears the popup down.
 */
using UnityEngine;

public class BBPopupContainer : MonoBehaviour
{
    public GameObject frameCamera;
    public GameObject backingCamera;
    
	// Use this for initialization
	void Start()
	{
	    BBNotificationServer.instance.addObserver(this.gameObject,"unpopDidFinish");
	    BBNotificationServer.instance.addObserver(this.gameObject,"bookmarkUsed");
	}
	public void bookmarkUsed() {
	    frameCamera.SendMessage("startUnpop",this.gameObject,SendMessageOptions.DontRequireReceiver);
	}
	public void closePopup()
	{
	    frameCamera.SendMessage("startUnpop",this.gameObject,SendMessageOptions.DontRequireReceiver);
	}
	
	public void unpopDidFinish()
	{
	    // Children drop their sprites and the object is deactivated before Destroy, which Unity
	    // carries out at the end of the frame, so the two notifications below still go out.
	    // BBPopupDidClose is what brings BBDesktopMenuHide back on.
	    BroadcastMessage("deleteSprite", SendMessageOptions.DontRequireReceiver);
	    gameObject.SetActive(false);
	    Destroy(this.gameObject);
	    BBNotificationServer.instance.postNotification("BBPopupDidClose");
	    BBNotificationServer.instance.postNotification("BBCloseBackingPanel");
	}
}
