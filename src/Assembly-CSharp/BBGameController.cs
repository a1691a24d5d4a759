/*
 * Persistent singleton that owns the open book, the player character and the current section, and
 * caches loaded BBBook objects in a hashtable keyed by a language-prefixed name. It subscribes to
 * BBGameSaveNotification in Awake and posts it on quit and pause, so those events lead to autoSave
 * unless a non-game book is open. Saved and reset characters all pass through
 * loadCurrentCharacterSection, which hands off to changeSection; that method applies the section
 * to the character, and section -1 means death.
 */
using UnityEngine;
using System.Collections;


public class BBGameController : MonoBehaviour 
{
	public System.Collections.Hashtable books = new System.Collections.Hashtable();
	public string bookName;
	public bool nonGameBook = false;
	
	public BBBook book;
	public BBCharacter character;
	public BBSection section;
	
	public BBSaveGamesController saveGameController;
	

	private static BBGameController  	sharedInstance = null;
	
	public static BBGameController instance {
        get {
				if (sharedInstance == null)
        			sharedInstance = FindObjectOfType(typeof(BBGameController)) as BBGameController;
				if (sharedInstance == null)
					Debug.Log("Could not locate a BBGameController object. You have to have exactly one BBGameController in the scene.");
				return sharedInstance;
            }		
    }
	
	/// <summary>
	/// Starts at 0, so the first profileMark measures from application startup.
	/// </summary>
	public float lastMarkerTime = 0;
	
	/// <summary>
	/// Logs the real time passed since the previous mark and then moves the marker; periods under
	/// 0.0001 seconds are shown as 0.
	/// </summary>
	public void profileMark(string name)
	{
		float period = Time.realtimeSinceStartup - lastMarkerTime;
		if(period < 0.0001) {
			period = 0.0f;
		}
		Debug.Log("mark:" + lastMarkerTime + "==>" + period + " -> " + name);
		lastMarkerTime = Time.realtimeSinceStartup;
	}

	void OnApplicationQuit() 
	{
		BBNotificationServer.instance.postNotification("BBGameSaveNotification");
	}
	
	void OnApplicationPause()
	{
		BBNotificationServer.instance.postNotification("BBGameSaveNotification");
	}

	public static void clearCache()
	{
		BBGameController thisInstance = instance;
		thisInstance.books.Clear();
	}
	
	/// <summary>
	/// Unlike bookWithName, this always builds a new BBBook and overwrites the cache entry. With
	/// the language preference "fr", the key becomes "fr_" plus the configured gamebookPrefix; for
	/// "en" it is the prefix alone.
	/// </summary>
	public static void reloadMainBook()
	{
		Debug.Log("RELOAD MAIN BOOK -------------------------------------------->");
		BBGameController thisInstance = instance;
		
		string currLang = PlayerPrefs.GetString("au.com.privivel.language", "en");
		if(currLang != "en") {
			thisInstance.bookName = currLang + "_" + BBConfigManager.instance.stringForKey("gamebookPrefix");
		}
		else
		{
			thisInstance.bookName = BBConfigManager.instance.stringForKey("gamebookPrefix");
		}
		
		BBBook theBook = new BBBook(thisInstance.bookName);
		Debug.Log("cacheing book as " + thisInstance.bookName);
		thisInstance.books[thisInstance.bookName] = theBook;
	}
	
	/// <summary>
	/// Rewrites the instance's bookName field as a side effect, then constructs the book only on a
	/// cache miss, so repeated calls with the same name and language return the same object.
	/// </summary>
	public static BBBook bookWithName(string bookName)
	{
		BBGameController thisInstance = instance;
		
		string currLang = PlayerPrefs.GetString("au.com.privivel.language", "en");
		if(currLang != "en") {
			instance.bookName = currLang + "_" + bookName;
		}
		else
		{
			instance.bookName = bookName;
		}
		
		if(!thisInstance.books.ContainsKey(thisInstance.bookName)) {
			Debug.Log("CANNOT FIND BOOK IN CACHE. LOADING NEW ONE. " + instance.bookName);
			BBBook theBook = new BBBook(instance.bookName);
			thisInstance.books[instance.bookName] = theBook;
		} else {
			Debug.Log("BOOK IS CACHED, RETURNING CACHED VERSION.");
		}
		
		return thisInstance.books[instance.bookName] as BBBook;
	}
	
	void Awake()
	{
		// Keeps this object, and with it the book cache and character, alive across scene loads.
		DontDestroyOnLoad(gameObject);
		// The constructor reads the list of save names from disk straight away.
		saveGameController = new BBSaveGamesController();
		// Registers this object for the notification whose name matches the handler method below.
		BBNotificationServer.instance.addObserver(gameObject, "BBGameSaveNotification");
	}

	public static void loadMainBook()
	{
		Debug.Log("LOAD MAIN BOOK -------------------------------------------->");
		BBBook theBook = BBGameController.bookWithName(BBConfigManager.instance.stringForKey("gamebookPrefix"));
		BBGameController.instance.book = theBook;
		BBGameController.instance.nonGameBook = false;
	}
	
	public void BBGameSaveNotification()
	{
		if (nonGameBook) {
			return;
		}
		autoSave();
	}

	public void loadCharacter()
	{
		Debug.Log("save game controller: " + saveGameController);
		character = saveGameController.loadAutosavedCharacter();
	}

	public bool hasPlacedBookmarks()
	{
		if(saveGameController.saveGameNames().Count > 0) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Takes the last visible save name; saveCharacterWithName appends names at the end, so this is
	/// the most recently saved one. An empty list gives index -1, so hasPlacedBookmarks should be
	/// true first.
	/// </summary>
	public void loadLastBookmark()
	{
		ArrayList  names = saveGameController.saveGameNames();
		loadSavedGame(names[names.Count-1] as string);
	}
	
	public void loadSavedGame(string theName)
	{
		BBCharacter theSavedCharacter = saveGameController.loadSavedCharacter(theName);
		character = theSavedCharacter;
		loadCurrentCharacterSection();
	}
	
	// called in order to move the player's assets on to the character's progress.
	public void loadCurrentCharacterSection()
	{
		if(character == null) {
			loadCharacter();
		}

		// A non-game book always opens at section 1, ignoring the character's saved section.
		if(nonGameBook) {
			changeSection(1);
		} else {
			changeSection (character.currentSectionID);
		}
	}

	/// <summary>
	/// Restores the per-step autosave of the previous step, e.g. step 5 loads
	/// "BBAutosaveBookmarkStep_4"; at step 1 or below there is nothing earlier to return to.
	/// </summary>
	public void goBackOneStep()
	{
		int whichStep = character.stepNumber();
		if(whichStep <= 1) {
			return;
		}

		
		loadSavedGame(BBSaveGamesController.saveNameForBackStep(whichStep-1));
		character.purgeTemporaryItems(0);
		// NOTE: if we don't save here, going back twice messes things up.
		saveGameController.autosaveCharacter(character, false);
	}


	/// <summary>
	/// The true argument writes a per-step snapshot in addition to the main autosave, which is what
	/// goBackOneStep reads back.
	/// </summary>
	public void autoSave()
	{
		saveGameController.autosaveCharacter(character, true);
		BBAchievementController.instance.saveItems();
	}

	public void resetCharacter()
	{
		// clearSaves empties the in-memory name list and zeroes the bookmark count before the new
		// character is placed at its section.
		character = new BBCharacter();
		saveGameController.clearSaves();
		loadCurrentCharacterSection();
	}


	public bool deadPlayer()
	{
		return character.isDead();
	}


	// change section sets the new current section of the book
	// it also calls for an update of values of character
	public void changeSection(int newSectionNumber)
	{
		changeSection(newSectionNumber, true);
	}
		
		
	public void changeSection(int newSectionNumber, bool doModifyCharacter)
	{
		// The book is attached to the character even when it is null, before the early return.
		character.book = book;
		if(book == null) {
			return;
		}
		
		// Section -1 marks death: the character dies and is saved at once, but only when
		// modification is requested and this is a game book.
		if (newSectionNumber == -1 ) {
			if (doModifyCharacter && !nonGameBook)	{
				character.die();
				autoSave();
			}
			return;
		}

		// The section is always looked up, but the character's values change only when
		// doModifyCharacter is true and this is a game book.
		section = book.sectionWithID(newSectionNumber);
		if (doModifyCharacter && !nonGameBook)	{
			character.modifyWithSection(section);
		}
	}
}
