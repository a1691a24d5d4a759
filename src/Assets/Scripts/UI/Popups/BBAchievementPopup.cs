/*
 * Shows achievement-gained notices one at a time from a first-in, first-out queue of achievement
 * gameIDs. The static entry point finds this object by the name Start gives it, queues the id and
 * starts the queue. isPopped stays true from the first pop until the queue is empty, so new
 * requests only wait in line. Each notice fills the label from a config template and animates in.
 * A coroutine hides it after about four seconds, and the next id pops half a second later.
 */
using UnityEngine;
using System.Collections;

public class BBAchievementPopup : MonoBehaviour {
	
	public	UILabel		achievementLabel;
	
	bool isPopped=false;
	
	public	string		contentKey="achievement gained";
	
	ArrayList	achievementQueue = new ArrayList();
	
	public static void popupWithAchievement(string achievementID) {
		// Relies on the name Start assigns, so the lookup fails before that Start has run.
		GameObject popupObject = GameObject.Find("BBAchievementPopup");
		var popup = popupObject.GetComponent<BBAchievementPopup>();
		popup.addAchievementToQueue(achievementID);
		popup.startPopQueue();
			
	}
	
	void Start () {
		name="BBAchievementPopup";
	}
	
	void test() {
		popupWithAchievement("105EliteZombieKiller");
		popupWithAchievement("113BirthdayWarlock");
		popupWithAchievement("117PhoneJacker");
		
	}
	
	public void addAchievementToQueue(string achievementID) {
		achievementQueue.Add(achievementID);
	}
	
	string currentlyPopped=string.Empty;
	
	public void popupWithAchievementID(string achievementID) {
		BBAchievement theAchievement=BBAchievementController.instance.achievementWithGameID(achievementID);
		// An unknown id is skipped and the queue moves on to the next one.
		if(theAchievement==null) {
			Debug.Log("cannot find achievement! "+achievementID);
			isPopped=false;
			popNextAchievement();
			return;
		}
		// The config text for contentKey has "<insert>" replaced by the achievement's description.
		string content=BBConfigManager.instance.stringForKey(contentKey).Replace("<insert>",theAchievement.description);
		achievementLabel.text=content;
		currentlyPopped=achievementID;
		BBPopupper.lerpPop(transform);
		StartCoroutine(checkUnpop(achievementID));
	}
	
	public void startPopQueue() {
		// While a notice is up or waiting to be shown, the new id just stays queued.
		if(isPopped) return;
		popNextAchievement();
	}
	
	public void popNextAchievement() {
		if(achievementQueue.Count ==0) {
			return;
		}
		isPopped=true;
		string achievementID = achievementQueue[0] as string;
		achievementQueue.RemoveAt(0);
		popupWithAchievementID(achievementID);
	}
	
	public void unPop() {
		if(isPopped==false) {
			return;
		}
		BBPopupper.lerpUnpop(transform);
		
		// are there still achievements in the queue?
		if(achievementQueue.Count==0) {
			isPopped=false;
			return;
		}
		
		// isPopped stays true during this delay, so calls to startPopQueue in the meantime do not
		// jump ahead.
		Invoke("popNextAchievement",0.5f);
	}
	
	IEnumerator checkUnpop(string achievementToUnpop) {
		// Checks every 0.25 s for 4 s, 16 checks in all. It stops early if another id has taken
		// over currentlyPopped, so only the coroutine for the current notice hides it.
		float	checkUnpopTime=4f;
		while(checkUnpopTime>0f) {
			if(achievementToUnpop!=currentlyPopped) {
				yield break;
			}
			yield return new WaitForSeconds(0.25f);
			checkUnpopTime-=0.25f;
		}
		if(achievementToUnpop==currentlyPopped) {
			unPop();
		}
	}
}
