/*
 * Maps menu and escape presses, received as notifications, to in-game actions. Menu toggles the
 * page buttons. Escape asks to quit on the main menu and elsewhere sends OnClick to this object's
 * own components.
 */
using UnityEngine;

public class BBNookEscapeInGame : MonoBehaviour
{
    public bool alwaysEscape;
    public bool isMainMenu;
    
	// Use this for initialization
	void Start ()
	{
		BBNotificationServer.instance.addObserver(this.gameObject,"BBEscButtonPressed");
		BBNotificationServer.instance.addObserver(this.gameObject,"BBMenuButtonPressed");
	}
    
    public void BBMenuButtonPressed() {
        BBNotificationServer.instance.postNotification("BBTogglePageButtons");
    }
    
	public void BBEscButtonPressed()
	{
	    if (isMainMenu) {
	        mainMenuEscape();
	    } else {
	        gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	    }
	}
	
	/// <summary>
	/// The popup is filled before showPopup: its text, buttonCount 2, then a label and an action
	/// for each button. The yes button calls doQuit on this object and the no button is given the
	/// action nop, with all texts taken from BBConfigManager keys.
	/// </summary>
	public void mainMenuEscape() {
	    BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("unity quit note"));
	    BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
	    BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("unity quit note yes"));
        BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "doQuit", gameObject);
        BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1,BBConfigManager.instance.stringForKey("unity quit note no"));
        BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "nop", gameObject);
        BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	public void doQuit() {
	    Application.Quit();
	}
}
