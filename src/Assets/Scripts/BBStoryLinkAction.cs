using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the action behind a story link the reader taps. Block links do nothing. Roll links start
/// either a simple dice roll or a combat controller found by tag, switch to combat music and hide
/// the page buttons. Popup links open their popup, and arrow links tell the master layout to move
/// to their section. For a simple roll, this object becomes the dice thrower's delegate. When the
/// roll finishes, it sums the dice, checks the luck achievements, hands the total to the link, and
/// shows a result popup. Dismissing that popup resets the dice and restores the background music.
/// </summary>
public class BBStoryLinkAction : MonoBehaviour {
	public BBMasterLayout linkDelegate;
	public BBStoryLink storyLink;
	
	BBDiceThrower diceThrower;
	BBMasterLayout masterLayout;
	
	void Start () {
		// Both lookups happen in Start, so OnClick and the roll methods need Start to have run on
		// this object.
		diceThrower = GameObject.Find("DiceThrower").GetComponent<BBDiceThrower>();
		masterLayout = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();
	
		if(diceThrower == null)
		{
			Debug.Log("CANNOT FIND DiceThrower!!");
			return;
		}
		
		if(masterLayout == null)
		{
			Debug.Log("CANNOT FIND masterLayout!!");
			return;
		}	
	}
	
	public void preloadSection()
	{
		// Only positive section IDs are cached, so links without a real target section are
		// skipped.
		if(storyLink.sectionID > 0)
		{
			BBGameController.instance.book.cacheSectionWithID(storyLink.sectionID);
		}
	}
	
	public void OnClick()
	{
		// The checks run in order: a block link stops everything, and a roll link is handled
		// before the popup and arrow checks.
		if(storyLink.isBlock())
		{
			return;
		}
		
		if(storyLink is BBRollLink)
		{ 
			doRoll();
			return;
		}
		
		if(storyLink is BBPopupLink)
		{
			BBNotificationServer.instance.postNotification("BBPlayBoxCheck");
			((BBPopupLink)storyLink).popupDelegate = gameObject;
			((BBPopupLink)storyLink).doPopup();
			return;
		}
		
		// A link that is not a roll, popup or arrow link does nothing.
		if(storyLink.type == BBLinkType.ARROW)
		{
			BBNotificationServer.instance.postNotification("BBPlayBoxCheck");
			
			masterLayout.linkActionTo(storyLink.sectionID);
		}
	}
	
	public void doRoll()
	{
		if(((BBRollLink)storyLink).isSimpleRoll())
		{
			startSimpleRoll();	
		}
		else
		{
			startRollController();	
		}	
		
		startCombatMusic();
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
	}
	
	public void startRollController()
	{
		// Grab the game object that handles combat
		BBSystemHelper.debugHashtable(storyLink.record);
		
		BBNotificationServer.instance.postNotification("BBPlayFight");
		
		// By default, we use a tag called combatController.
		// THIS IS NOT NECESSARY. Some games may call the roll a "challenge" or a "test" or something else.
		string controllerTag = "combatController";
		
		// But, if we have a config entry, we will use that.
		// THIS IS NOT NECESSARY. Some games may call the roll a "challenge" or a "test" or something else.
		if(BBConfigManager.instance.stringForKey("combatControllerTag") != null)
		{
            Debug.Log("controller tag from config");
            controllerTag = BBConfigManager.instance.stringForKey("combatControllerTag");
		}
		
		// Still, if we have an entry in the ASE table, we use that, 
		// since it is the most specialized.
		if(storyLink.record["combatControllerTag"] != null)
		{
            Debug.Log("controller tag from link");
            controllerTag = storyLink.record["combatControllerTag"] as string;
		} 
		
		
		GameObject combatGO = GameObject.FindGameObjectWithTag(controllerTag);
		if(combatGO == null)
		{
			Debug.Log("CANNOT FIND TAG: "+controllerTag);
			return;
		}
		
		// The controller receives the whole link object as the argument of startCombat.
		combatGO.SendMessage("startCombat", storyLink, SendMessageOptions.DontRequireReceiver);
	}
	
	public void startSimpleRoll()
	{
		diceThrower.reset();
		// The dice thrower later sends "rollDidFinishWithValues" to this object, which is how
		// rollDidFinishWithValues gets called.
		diceThrower.rollDelegate = gameObject;
		diceThrower.delegateMessage = "rollDidFinishWithValues";
		
		// With quick dice on, the roll is resolved through quickRoll instead of the animated roll;
		// both return to the same delegate message.
		if(PlayerPrefs.GetInt("BBQuickdiceOn", 0) == 1)
		{
			BBNotificationServer.instance.postNotification("BBPlayRoll");
			((BBRollLink)storyLink).quickRoll(diceThrower);
			return;
		}
		
		((BBRollLink)storyLink).rollWithDiceThrower(diceThrower);
	}
	
	/// <summary>
	/// Counts sixes and ones among the rolled values. Example: [6, 6, 6, 2] has three sixes, which
	/// is more than two, so the lucky achievement is granted. Two sixes are not enough. Both
	/// achievements can be granted from the same roll if it holds three or more of each. Every
	/// element must be a boxed int, or the foreach cast throws.
	/// </summary>
	public static void checkAchievementWithValues(ArrayList rolledResults)
	{
		int sixCount = 0;
		int oneCount = 0;
		
		foreach(int val in rolledResults)
		{
			if(val == 6)
			{
				sixCount ++;	
			}
			
			if(val == 1)
			{
				oneCount ++;	
			}
		}
		
		if(sixCount > 2)
		{
			string achieveGameID = BBConfigManager.instance.stringForKey("luckyRollerAchievementGameID");
			BBAchievementController.instance.gainAchievementWithID(achieveGameID, true);	
		}
		
		if(oneCount > 2)
		{
			string achieveGameID = BBConfigManager.instance.stringForKey("unluckyRollerAchievementGameID");
			BBAchievementController.instance.gainAchievementWithID(achieveGameID, true);	
		}
	}
	
	
	public virtual void rollDidFinishWithValues(ArrayList rolledResults)
	{
        Debug.Log("roll did finish in storylink action");
        
        checkAchievementWithValues(rolledResults);

		// Example: rolls [3, 5] give a total of 8, which is passed to the link before its popup
		// text is read, so the text can depend on the result.
		int resultTotal = 0;
		foreach(int value in rolledResults)
		{
			resultTotal += value;	
		}
	
		((BBRollLink)storyLink).rollDidCompleteWithTotal(resultTotal);
		
		string popupContent = ((BBRollLink)storyLink).simpleRollPopupContent();
		string popupButtonLabel = ((BBRollLink)storyLink).simpleRollPopupOkButton();
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(popupContent);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, popupButtonLabel);
		// This button uses a delegate instead of a method name, so dismissing the popup calls
		// popupDismissed directly.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, delegate{ popupDismissed();});
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
		// This runs right after the popup is shown, not when it is dismissed.
		masterLayout.rollDidComplete();
	}
	
	void popupRollDidComplete()
	{
		masterLayout.rollDidComplete();	
		masterLayout.preloadNextSections();
	}
	
	void popupDismissed()
	{
		diceThrower.reset();
		stopCombatMusic();	
	}
	
	void startCombatMusic()
	{
		// When "force combat music off" is set, both start and stop are skipped, so no music
		// crossfade happens for rolls.
		if(BBConfigManager.instance.boolForKey("force combat music off"))
		{
			return;	
		}
		
		BBNotificationServer.instance.postNotification("BBCrossfadeToCombat");
	}
	
	void stopCombatMusic()
	{
		if(BBConfigManager.instance.boolForKey("force combat music off"))
		{
			return;	
		}
		
		BBNotificationServer.instance.postNotification("BBCrossfadeToBackground");	
	}
}
