/*
 * Fills the scene's achievement buttons with item achievements after late load. Buttons that
 * already name an achievement keep it, and the rest take the remaining achievements in list order.
 * Buttons left over are cleared and deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBAchievementViewController : MonoBehaviour {
	
	ArrayList	achievementSprites = new ArrayList();
	
	public void Start () {
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad() {
		achievementSprites.AddRange(FindObjectsOfType(typeof(BBAchievementButton)));
		List<BBAchievement> allAchievements = new List<BBAchievement>();
		// The list order, auto-sorted or config-driven, decides which achievement goes to which
		// free button.
		allAchievements.AddRange(BBAchievementController.instance.itemAchievementList());
		
		foreach(BBAchievementButton achievementButton in  achievementSprites) {
			if(achievementButton.achievementID==null || achievementButton.achievementID==string.Empty) {
				continue;
			}
			BBAchievement validAchievement = BBAchievementController.instance.achievementWithGameID(achievementButton.achievementID);
			// Removing the pre-assigned ones keeps each achievement on one button only.
			allAchievements.Remove(validAchievement);
		}

		int achievementIndex=0;
		// Example: with 5 buttons, 2 preset, and 4 achievements including those 2, the 2 others
		// fill 2 free buttons and 1 button is hidden.
		foreach( BBAchievementButton achievementButton in achievementSprites) {
			if(achievementButton.achievementID!=null && achievementButton.achievementID!=string.Empty) {
				achievementButton.updateDisplay();
				continue;
			}
			if(allAchievements.Count>achievementIndex) {
				achievementButton.achievementID=allAchievements[achievementIndex].gameID;
				achievementButton.updateDisplay();
				achievementIndex++;
				continue;
			}
			achievementButton.achievementID=string.Empty;
			achievementButton.updateDisplay();
			// do not request that button again
			achievementButton.gameObject.SetActive(false);
		}
	}
	
	void OnEnable() {
		// Refreshes every child that has updateDisplay, for example after an achievement is gained
		// while the view was hidden.
		gameObject.BroadcastMessage("updateDisplay",SendMessageOptions.DontRequireReceiver);
	}
	
}
