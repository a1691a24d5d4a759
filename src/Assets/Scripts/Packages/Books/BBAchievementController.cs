/*
 * Tracks item counts and achievement state for the loaded book, saves the counts as JSON, and
 * reports earned achievements through the Unity Social API. The lazy singleton, or Start, loads
 * saved counts before achievement definitions, so achievements already earned are found from the
 * counts and submitted again. Pickups, dice rolls and image views change counts in
 * allItemsCollected and re-check achievements. Gaining one records it as counts in that same
 * table, may queue a popup, and saves. Submission builds a prefixed numeric id and reports it only
 * on iPhone while authenticatedLocalPlayer is true, once per id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class BBAchievementController : MonoBehaviour {
	
	/// <summary>
	/// Cached instance, filled on the first read of instance.
	/// </summary>
	static BBAchievementController sharedInstance = null;
	public static BBAchievementController instance {
	    get {
	        if (sharedInstance == null) {
	            sharedInstance = FindObjectOfType(typeof (BBAchievementController)) as BBAchievementController;
	 
	            if (sharedInstance == null) {
	                Debug.Log("Could not locate a BBAchievementController object. You have to have exactly one BBAchievementController in the scene.");
	                return null;
	            } else {
					// Loading here lets callers that reach the instance before its Start see
					// loaded data; the didLoad flags turn Start's repeat calls into no-ops.
					sharedInstance.loadItems();
					sharedInstance.loadAchievements();
						
			    }
	        }
	 
	        return sharedInstance;
	    }
	}
	/// <summary>
	/// Makes loadAchievements add definitions once; reloadAchievements clears it to allow a
	/// rebuild.
	/// </summary>
	private	bool didLoad=false;
	/// <summary>
	/// Makes loadItems read the saved file once per instance; nothing shown clears it.
	/// </summary>
	private	bool didLoadItems=false;
	
	
	
	/// <summary>
	/// When set, hasGainedAchievement answers true for every id.
	/// </summary>
	public bool testMode=false;
	public bool screenshotMode=false;
	public BBBook theBook;
	/// <summary>
	/// downloadGamecenterAchievements and reportAchievementIdentifier both return early while this
	/// is false; startGamecenter sets it false.
	/// </summary>
	bool authenticatedLocalPlayer=false;
	
	public void Start() {
		loadItems();	
		loadAchievements();	
		// The observer name matches the public BBGameSaveNotification method below, which saves
		// the counts.
		BBNotificationServer.instance.addObserver(gameObject,"BBGameSaveNotification");
	}

	void OnLevelWasLoaded(int level) {
		// Reacts only to scene index 1, and an empty gameCenterPrefix turns the delayed start off.
		if(level!=1) return;
		
		if(gameCenterPrefix==string.Empty) return;
		Invoke("startGamecenter",0.5f);
	}
	
	public void initialCheckForAchievements() {
		checkItemAchievements(null);
	}
	
	/// <summary>
	/// Item achievements come from book objects of type "achievement", image achievements from type
	/// "imageAchievement".
	/// </summary>
	List<BBAchievement>	itemAchievements=new List<BBAchievement>();
	List<BBAchievement>	imageAchievements=new List<BBAchievement>();
	
	public void reloadAchievements() {
		itemAchievements.Clear();
		imageAchievements.Clear();
		didLoad=false;
		// Clearing theBook makes loadAchievements look the book up again from config.
		theBook=null;
		loadAchievements();
	}

	public void loadAchievements() {
		if(didLoad) return;
		didLoad=true;
		if(theBook==null) {
			string bookName = BBConfigManager.instance.stringForKey("gamebookPrefix");
			theBook = BBGameController.bookWithName(bookName);
		}
		string	allImagesRequired="";
		ArrayList achievementHashes;
		achievementHashes=theBook.gameObjectsOfType("achievement");
		foreach( Hashtable achievementHash in achievementHashes) {
			BBAchievement theAchievement = new BBAchievement(achievementHash);
			itemAchievements.Add(theAchievement);
			// Re-submitting on load is harmless, since reportAchievementIdentifier skips ids
			// already in gamecenterAchievements.
			if(hasGainedAchievement(theAchievement)) {
				submitToGameCenter(theAchievement);
			}
		}
		ArrayList imageAchievementHashes;
		imageAchievementHashes=theBook.gameObjectsOfType("imageAchievement");
		foreach( Hashtable imageAchievementHash in imageAchievementHashes) {
			BBAchievement imageAchievement = new BBAchievement(imageAchievementHash);
			imageAchievements.Add(imageAchievement);
			if(hasGainedAchievement(imageAchievement)) {
				submitToGameCenter(imageAchievement);
			}
			allImagesRequired+=",\""+imageAchievement.gameID+"\"";
		}
		
	}
	
	public void diceDidRollWithResults(ArrayList results) {
		string luckyAchievementGameID = BBConfigManager.instance.stringForKey("luckyRollerAchievementGameID");
		string unluckyAchievementGameID = BBConfigManager.instance.stringForKey("unluckyRollerAchievementGameID");
		
		// Counting is skipped once both achievements are held.
		if(hasGainedAchievement(luckyAchievementGameID)==true && hasGainedAchievement(unluckyAchievementGameID)==true) {
			return;
		}
		
		// Example: results 6,6,6,2 give sixCount 3, which passes the more-than-two test and grants
		// the lucky achievement; two sixes grant nothing.
		int sixCount=0;
		int oneCount=0;
		foreach( int pickedRoll in results) {
			if(pickedRoll==6) sixCount++;
			if(pickedRoll==1) oneCount++;
		}
		if(sixCount>2) {
			gainAchievementWithID(luckyAchievementGameID,true);
		}
		if(oneCount>2) {
			gainAchievementWithID(unluckyAchievementGameID,true);
		}
	}
	
	public void didPickup(BBInventoryItem pickupItem,BBCharacter character) {
		incrementItem(pickupItem.gameID,pickupItem.quantity);
		checkItemAchievements(character);
	}
	
	public void incrementItem(string gameID, int quantity) {
		// The first sighting stores the quantity; later ones add to it, so 2 then 3 gives 5.
		if(allItemsCollected.ContainsKey(gameID)==false) {
			allItemsCollected[gameID]=quantity;
			return;
		}
		
		int storedItemCount = (int)allItemsCollected[gameID];
		storedItemCount+=quantity;		
		allItemsCollected[gameID]=storedItemCount;
	}
	
	public void saveItems() {
		// The whole table is written each time, so the file always holds every count.
		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(allItemsCollected),filepath() );
	}
	
	public void loadItems() {
		if(didLoadItems) return;
		
		didLoadItems=true;
		string storedJSON=BBSystemHelper.stringWithContentsOfFile (filepath());
		
		// When nothing is read, the counts stay as they are.
		if(storedJSON==null) {
			return;
		}
		Hashtable decodedItems = (Hashtable)BBJSONParser.JsonDecode(storedJSON);
		foreach(string key in decodedItems.Keys) {
			// Each value goes through intFromHashObject so the table holds ints, as the (int)
			// casts in itemCount and hasGainedAchievement require.
			allItemsCollected[key]=BBSystemHelper.intFromHashObject(decodedItems[key]);
		}
	}

	/// <summary>
	/// Ascending order of achievementID, for use with List.Sort.
	/// </summary>
	static int compareAchievementIDs(BBAchievement a, BBAchievement b) {
		if(a.achievementID>b.achievementID) return 1;
		if(a.achievementID<b.achievementID) return -1;
		return 0;
	}
	
	public List<BBAchievement> imageAchievementList() {
		// Sorts in place and returns the controller's own list, not a copy.
		imageAchievements.Sort(compareAchievementIDs);
		return imageAchievements;
	}
	
	public List<BBAchievement> itemAchievementList() {
		// Without auto-sort, order follows the comma-separated achievementOrder setting: for "b,a"
		// it returns b then a. Unknown keys are dropped, unlisted achievements are left out, and
		// image achievements named there are included too.
		if(BBConfigManager.instance.boolForKey(	"autoSortAchievements")) {
			itemAchievements.Sort(compareAchievementIDs);
			return itemAchievements;
		}
		List<BBAchievement>	sortedItemAchievements=new List<BBAchievement>();
		
		string orderString = BBConfigManager.instance.stringForKey("achievementOrder");
		string[] achievementKeys=orderString.Split(","[0]);
		foreach(string key in achievementKeys) {
			BBAchievement achievementWithID=achievementWithGameID(key);
			if(achievementWithID!=null) {
				sortedItemAchievements.Add(achievementWithID);
			}
		}
		return sortedItemAchievements;
	}
	
	public string filepath() {
		string path = "allItemsWithCounts";
		// The file name is joined straight onto the string documentsDirectory returns.
		string	file=BBSystemHelper.documentsDirectory();
		file+=path;
		return file;
	}
	
	/// <summary>
	/// One table holds item counts, achievement id keys, achievement gameIDs and reported platform
	/// ids, all as integer counts.
	/// </summary>
	Hashtable allItemsCollected = new Hashtable();
	
	public void checkItemAchievements(BBCharacter character) {
		foreach(BBAchievement theAchievement in itemAchievements) {
			// Every item achievement is tested on each call. gainAchievement ignores ones already
			// held, and repeat submissions stop at reportAchievementIdentifier.
			if(theAchievement.didGainAchievement(allItemsCollected)) {
				gainAchievement(theAchievement,true,character);
				submitToGameCenter(theAchievement);
			}
		}
	}
	
	public void gainAchievement(BBAchievement achievementToGain, bool doShowPopup, BBCharacter character) {
		// This early return means the popup and the save happen only once per achievement.
		if(hasGainedAchievement(BBAchievement.idKeyWithAchievement(achievementToGain))) {
			return;
		}
		// Both keys are counted: the id key answers hasGainedAchievement(achievement), and the
		// gameID answers string lookups made by the gallery buttons and the dice check.
		incrementItem(BBAchievement.idKeyWithAchievement(achievementToGain),1);
		incrementItem(achievementToGain.gameID,1);
		
		if(doShowPopup) {
			BBAchievementPopup.popupWithAchievement(achievementToGain.gameID);
		}
		
		BBGameSaveNotification();
	}
	
	public void gainAchievementWithImage(string imageName) {
		// Matches on imageRequired and shows no popup. Item achievements are re-checked whether or
		// not a match was found, because didGainAchievement reads the counts that gaining changes.
		foreach(BBAchievement theAchievement in imageAchievements) {
			if(theAchievement.imageRequired==imageName) {
				gainAchievement(theAchievement,false,null);
				submitToGameCenter(theAchievement);
				checkItemAchievements(null);
				return;
			}
		}
		checkItemAchievements(null);
		return;
	}
	
	public int itemCount(string gameID) {
		if(allItemsCollected.ContainsKey(gameID)==false) {
			return 0;
		}
		return (int)allItemsCollected[gameID];
	}
	
	public string gameCenterPrefix="HOH_";
	
	public float achievementSpriteScaleFactor=0.5f;
	
	public void gainImageAchievementWithID(string imageID) {
		// Same as gainAchievementWithImage, but it matches on gameID.
		foreach(BBAchievement theAchievement in imageAchievements) {
			if(theAchievement.gameID==imageID) {
				gainAchievement(theAchievement,false,null);
				submitToGameCenter(theAchievement);
				checkItemAchievements(null);
				return;
			}
		}
		checkItemAchievements(null);
		return;
	}
	
	public void BBGameSaveNotification() {
		saveItems();
	}
	
	public bool 	hasGainedAchievement(BBAchievement achievement) {
		return hasGainedAchievement(BBAchievement.idKeyWithAchievement(achievement));
	}
	
	public bool 	hasGainedAchievement(string gameID) {
		// Precedence is testMode, then screenshotMode, then the stored count.
		if(testMode) {
			return true;
		}
		if(screenshotMode) {
			// Random.value lies in 0 to 1, so about 60% of calls answer true, and repeated calls
			// for one id may differ.
			if(UnityEngine.Random.value>0.4) {
				return true;
			}
			return false;
		}
		if(allItemsCollected.ContainsKey(gameID)==false) {
			return false;
		}
		int foundCount= (int)allItemsCollected[gameID];
		// Only a positive count means gained; a missing key or a zero count means not gained.
		if(foundCount>0) return true;
		return false;
	}

	public void gainAchievementWithID(string achievementID, bool doShowPopup) {
		// Only item achievements are searched; an unknown id does nothing.
		foreach(BBAchievement theAchievement in itemAchievements) {
			if(theAchievement.gameID==achievementID) {
				gainAchievement(theAchievement,doShowPopup,null);
				submitToGameCenter(theAchievement);
				return;
			}
		}
	}
	
	public BBAchievement achievementWithGameID(string gameID) {
		// Item achievements are searched before image achievements, and the first gameID match
		// wins.
		foreach(BBAchievement theAchievement in itemAchievements) {
			if(theAchievement.gameID==gameID) {
				return theAchievement;
			}
		}
		foreach(BBAchievement theAchievement in imageAchievements) {
			if(theAchievement.gameID==gameID) {
				return theAchievement;
			}
		}
		return null;
	}
	
	public BBAchievement achievementWithGameCenterID(string gameCenterID) {
		// Removes the prefix and parses the rest as an int: prefix plus "07" gives "07", then 7. A
		// non-numeric remainder returns null.
		string	tempGcID=gameCenterID.Replace(gameCenterPrefix,string.Empty);
	    int number;
        bool result = Int32.TryParse(tempGcID, out number);
        if (!result) {
            Debug.Log("parse failed");
			return null;
        }
		foreach(BBAchievement theAchievement in itemAchievements) {
			if(theAchievement.achievementID==number) {
				return theAchievement;
			}
		}
		foreach(BBAchievement theAchievement in imageAchievements) {
			if(theAchievement.achievementID==number) {
				return theAchievement;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Platform ids already submitted or loaded, each stored as both key and value.
	/// </summary>
	public Hashtable gamecenterAchievements=new Hashtable();
	
	public void startGamecenter() {
		authenticatedLocalPlayer=false;
	}
	
	public void submitAnyQueuedAchievements() {
		// Image achievements are submitted first; both list calls may reorder the stored lists.
		foreach(BBAchievement theAchievement in imageAchievementList()) {
			if(hasGainedAchievement(theAchievement)==false) continue;
			submitToGameCenter(theAchievement);
		}
		foreach(BBAchievement theAchievement in itemAchievementList()) {
			if(hasGainedAchievement(theAchievement)==false) continue;
			submitToGameCenter(theAchievement);
		}
	}
	
	public void downloadGamecenterAchievements () {
		if(authenticatedLocalPlayer==false) return;
		Social.LoadAchievements (achievements => {
				if (achievements.Length > 0) {
					Debug.Log ("Loaded " + achievements.Length + " achievement instances");
					foreach(IAchievement achievementDescription in achievements) {
						BBAchievement validAchievement = achievementWithGameCenterID(achievementDescription.id);
						
						// Every returned id is recorded, even ones with no match, so none of them
						// is reported again.
						gamecenterAchievements[achievementDescription.id]=achievementDescription.id;
						if(validAchievement==null) {
							Debug.Log("BAD GCID: "+achievementDescription.id);
							continue;
						}
						incrementItem(achievementDescription.id,1);
						// Loaded achievements are counted under their platform id and gained
						// without a popup.
						gainAchievement(validAchievement,false,null);
					}
				} else {
					Debug.Log ("No achievements returned");
				}
				// Runs whether or not any achievements came back.
				submitAnyQueuedAchievements();
				
			});	
	}
	
	public void queueAchievementForLater(string gcID) {
		// Keeps a comma-separated id list in PlayerPrefs: queuing A then B stores "A,B", and
		// queuing B again leaves it unchanged.
		string queuedString = PlayerPrefs.GetString("BBQueuedAchievements",string.Empty);
		if(queuedString.Length==0) {
			queuedString=gcID;
		} else {
			string[] queueList=queuedString.Split(","[0]);
			foreach(string queuedID in queueList) {
				if(queuedID==gcID) {
					return;
				}
			}
			queuedString+=","+gcID;
			Debug.Log("queueAchievementForLater "+gcID);
		}
		PlayerPrefs.SetString("BBQueuedAchievements",queuedString);
	}
	
	public	void submitToGameCenter(BBAchievement newAchievement) {
		string gcID = gameCenterPrefix+newAchievement.achievementID;
		// Pads single digits: achievementID 7 gives prefix plus "07", while 12 gives prefix plus
		// "12".
		if(newAchievement.achievementID<10) {
			gcID=gameCenterPrefix+"0"+newAchievement.achievementID;
		}
		reportAchievementIdentifier(gcID,100);
	}
	
	private void reportAchievementIdentifier(string identifier, float percent){
		
		// Off iPhone, nothing is reported.
		if(Application.platform!=RuntimePlatform.IPhonePlayer) return;
		
		
		if(gamecenterAchievements.Contains(identifier)) {
			//this achievement has already been submitted
			return;
		}
		if(authenticatedLocalPlayer==false) {
			return;
		}
		
		// Marking the id before the asynchronous report stops repeat calls from sending it twice
		// while it is pending; a failure removes the mark so a later call can retry.
		gamecenterAchievements[identifier]=identifier;
		
		IAchievement  achievement = Social.CreateAchievement ();
		achievement.id=identifier;
		achievement.percentCompleted=100.0;
		
        achievement.ReportProgress (result => {
					if (result) { 
						Debug.Log ("Successfully reported progress: "+identifier); 
						// On success the platform id is counted in the table as well.
						incrementItem(identifier,1);
						gamecenterAchievements[identifier]=identifier;
					}
					else  {
						Debug.Log ("did not report progress for "+identifier+" it may have already been reported");
						gamecenterAchievements.Remove(identifier);
					}
                });
	}
	
}
