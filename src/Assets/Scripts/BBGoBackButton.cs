/*
 * Steps the story back one section after a yes/no confirmation. On yes, doGoBack fades the screen
 * out through the scene's SimpleFader. Behind the fade it reverts the game state and rebuilds the
 * page layout for the restored section, then turns the fader camera off. fadeOutComplete repeats
 * the same rebuild through the fader's target and action fields.
 */
using UnityEngine;
using System;

public class BBGoBackButton : MonoBehaviour {
	/// <summary>
	/// Only assigned in doGoBack, so fadeOutComplete expects doGoBack to have run first.
	/// </summary>
	BBSimpleFader theFader;
	
	public void OnClick()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("go back popup"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("go back yes"));
		
		// Action to revert system to previous state	
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(
			0, 
			"doGoBack",
			gameObject);
			
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(
			1, 
			BBConfigManager.instance.stringForKey("go back no"));
			
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(
			1, 
			"nop",
			gameObject);
			
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	public void doGoBack()
	{
		GameObject faderGO = GameObject.Find("SimpleFader");
		theFader = faderGO.GetComponent<BBSimpleFader>();
		// Clearing the target means the fader reports completion through the delegates below
		// rather than by message.
		theFader.target = null;
		
		theFader.turnOnCamera();
		theFader.fadeWithActions(
			delegate{
				// fade out complete;
				BBGameController.instance.goBackOneStep();
			
				BBMasterLayout masterLayout = FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout;
				// The image cache is cleared before reflowing, so no images from the section being
				// left are reused.
				masterLayout.imageManager.clearCache();
				masterLayout.reflowWithSection(BBGameController.instance.section);
				masterLayout.pageFlipper.doSectionChangeFlip(false);
			},
			delegate{
				theFader.turnOffCamera();
			}
		);
	}
	
	public void fadeOutComplete()
	{
		BBGameController.instance.goBackOneStep();
			
		BBMasterLayout masterLayout = FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout;
		masterLayout.imageManager.clearCache();
		masterLayout.reflowWithSection(BBGameController.instance.section);
		masterLayout.pageFlipper.doSectionChangeFlip(false);
		
		// Sends "turnOffCamera" to the fader itself once the fade-in finishes, which matches the
		// second delegate in doGoBack.
		theFader.target = theFader.gameObject;
		theFader.action = "turnOffCamera";
		theFader.startFadeIn(true);
	}
}
