/*
 * Handles the tweet button. It does nothing when the current section has no tweet text; otherwise
 * it shows a one-button notice read from the "twitter unavailable alert" config key.
 */
using UnityEngine;

public class BBTweetAction : MonoBehaviour {

	void OnClick()
	{
		string tweetContent = BBGameController.instance.section.tweetContent;
		// Null and empty tweet text are treated the same.
		if(tweetContent == null || tweetContent.Length < 1)
		{
			return;	
		}
		showNoTwitterPopup();
	}
	
	public void showNoTwitterPopup()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("twitter unavailable alert"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("twitter alert ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "nop", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
}
