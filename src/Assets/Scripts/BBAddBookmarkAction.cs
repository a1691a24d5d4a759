/*
 * Handles a press on the add-bookmark control. If the character has no bookmarks left, it shows a
 * one-button notice and stops. Otherwise it posts the slide-in notification, uses the next
 * bookmark on the current section, and shows a confirmation popup a moment later, which needs no
 * follow-up action.
 */
using UnityEngine;

public class BBAddBookmarkAction : MonoBehaviour {
	void OnClick()
	{
		// Checked before anything is posted or saved, so a character with no bookmarks left leaves
		// the save state untouched.
		if(!BBGameController.instance.character.hasBookmarks())
		{
			showNoBookmarksPopup();
			return;	
		}
		
		BBNotificationServer.instance.postNotification("BBSlideInBookmark");	
		// The bookmark is tied to the current section's displayID rather than its internal ID.
		BBGameController.instance.saveGameController.useNextBookmarkForCharacter(BBGameController.instance.character, BBGameController.instance.section.displayID);
		
		// Show the popup after a delay:
		Invoke("showPopup", 0.7f);
	}
	
	public void showPopup()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("bookmark placed"));
	 	BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("bookmark placed ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "nop", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	public void showNoBookmarksPopup()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("bookmarks empty"));
	 	BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		// Both popups reuse the "bookmark placed ok" key for their single dismiss button.
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("bookmark placed ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "nop", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
}
