/*
 * Shows one saved-game bookmark as a labelled button and, when it is pressed, asks for
 * confirmation through the shared popup. The yes button calls doUseBookmark, which closes
 * settings, fades out, loads the save named by bookmarkName and reflows the master layout at the
 * loaded section, then turns the fader camera off. setBookmark must run first, because both the
 * prompt and the load read bookmarkName.
 */
using UnityEngine;
using System;

public class BBBookmarkItemDisplay : MonoBehaviour {
	public string bookmarkName;
	public UILabel label;
	
	public void setBookmark(string name)
	{
		label.text = name;
		bookmarkName = name;
	}
	
	void buttonDidPress() {
		string message = BBConfigManager.instance.stringForKey("use item").Replace("<insert>", bookmarkName);
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(message);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("use item yes"));
		// The action is given as a method name on this gameObject, so renaming doUseBookmark
		// breaks the yes button.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "doUseBookmark", gameObject);
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("use item no"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "nop", gameObject);
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	public void doUseBookmark()
	{
		BBNotificationServer.instance.postNotification("BBCloseSettingsNotification");
		
		GameObject faderObject = GameObject.Find("SimpleFader");
		theFader = faderObject.GetComponent<BBSimpleFader>();
		theFader.target = null;
		theFader.turnOnCamera();
		theFader.fadeWithActions(delegate {
			BBNotificationServer.instance.postNotification("BBSlideOutBookmark");
			
			BBGameController.instance.loadSavedGame(bookmarkName);
	
			BBMasterLayout layout = FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout;
			layout.imageManager.clearCache();
			layout.reflowWithSection(BBGameController.instance.section);
			layout.pageFlipper.doSectionChangeFlip(false);
		}, delegate {
			theFader.turnOffCamera();
		});
	}
	
	public void fadeOutComplete() {
	}
	
	public BBSimpleFader theFader;
}
