/*
 * Tracks save names in an ordered list stored as JSON in the documents file "savegameNames", and
 * leaves each character snapshot to BBSavedGame. Autosaves use a fixed key plus per-step names,
 * and saveGameNames hides both. The unused bookmark count lives in PlayerPrefs under
 * "BBUnusedBookmarkCount": every save folds the character's bookmark items into it and clears them
 * from the character, and placing a bookmark spends one.
 */
using UnityEngine;
using System.Collections;


// this class can save a game to a bookmark, or load it back, and return a resumed character...
public class BBSaveGamesController 
{
	public ArrayList saveGames = new ArrayList();
	public ArrayList unusedBookmarks = new ArrayList();

	public BBSaveGamesController()
	{
		loadSavesFromDisk();
	}

	
	/// <summary>
	/// Only the in-memory list and the bookmark count are reset; the names file is not rewritten
	/// here and no save files are deleted.
	/// </summary>
	public void clearSaves()
	{
		saveGames.Clear();
		PlayerPrefs.SetInt("BBUnusedBookmarkCount", 0);
	}


	/// <summary>
	/// A missing or empty names file leaves the list as it is; otherwise the decoded JSON array of
	/// strings is appended.
	/// </summary>
	public void loadSavesFromDisk()
	{
		string filePath = BBSystemHelper.documentsDirectory() + "savegameNames";
		string content = BBSystemHelper.stringWithContentsOfFile(filePath);
		
		if( content == null) {
			return;
		}
	
		if(content.Length < 1) {
			return;
		}
	
		ArrayList parsed = (ArrayList) BBJSONParser.JsonDecode(content);
		foreach(string name in parsed) {
			saveGames.Add(name);
		}
	}
	
	
	public void writeSaveGameNamesToDisk()
	{
		string filePath = BBSystemHelper.documentsDirectory() + "savegameNames";
		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(saveGames), filePath);
	}


	public void writeBookmarksToDisk()
	{
		// With unlimited bookmarks, the base is the fixed 10, so the stored count becomes 10 plus
		// the quantities held here.
		int newCount = availableBookmarkCount();
		foreach(BBInventoryItem item in unusedBookmarks) {
			newCount += item.quantity;	
		}
		PlayerPrefs.SetInt("BBUnusedBookmarkCount", newCount);
	}

	
	public void autosaveCharacter(BBCharacter theCharacter)
	{
		// No per-step snapshot is written in this overload.
		autosaveCharacter(theCharacter, false);
	}
	
	public void autosaveCharacter(BBCharacter theCharacter, bool saveStep)
	{
		saveCharacterWithName(theCharacter, "BBAutosaveBookmarkNameKey");

		if(saveStep) {
			saveCharacterWithName(theCharacter, BBSaveGamesController.saveNameForBackStep(theCharacter.stepNumber()));
		}
	}
	
	public static string saveNameForBackStep(int step)
	{
		return "BBAutosaveBookmarkStep_" + step;
	}
	
	
	
	
	/// <summary>
	/// Adds the character's bookmark quantities to the available count, e.g. 2 available plus one
	/// item of quantity 3 stores 5.
	/// </summary>
	public void saveBookmarks(BBCharacter theCharacter)
	{
		ArrayList bookmarks = theCharacter.bookmarks();
		int newCount = availableBookmarkCount();
		foreach(BBInventoryItem item in bookmarks) {
			newCount += item.quantity;	
		}
		PlayerPrefs.SetInt("BBUnusedBookmarkCount", newCount);
	}
		
	public void saveCharacterWithName(BBCharacter theCharacter, string saveName)
	{
		// save the character with a name
		saveBookmarks(theCharacter);
		// Bookmarks are moved into the stored count before the snapshot is taken, so the saved
		// character holds none.
		theCharacter.clearBookmarks();
		
		BBSavedGame.saveGame(theCharacter, saveName);
		// Removing before adding keeps each name unique and moves a re-saved name to the end of
		// the list.
		saveGames.Remove(saveName);  // avoid dupes
		saveGames.Add (saveName);	  // add to the end
		
		// The names file is rewritten on every save.
		writeSaveGameNamesToDisk();
	}
	
	
	
	public BBCharacter loadAutosavedCharacter()
	{
		BBCharacter theSavedCharacter = loadSavedCharacter("BBAutosaveBookmarkNameKey");
		if(theSavedCharacter != null)
		{
			return theSavedCharacter;
		}
		
		return brandNewCharacter();
	}

	
	public BBCharacter brandNewCharacter()
	{
		clearSaves();
		
		BBCharacter theCharacter = new BBCharacter();
		return theCharacter;
	}

	
	/// <summary>
	/// A missing or empty save gives a fresh character rather than null.
	/// </summary>
	public BBCharacter loadSavedCharacter(string saveName)
	{
		BBSavedGame savedGame = new BBSavedGame(saveName);
		
		BBCharacter theSavedCharacter = savedGame.savedCharacter();
		if(theSavedCharacter == null)
		{
			return new BBCharacter();
		}
		
		return theSavedCharacter;
	}

	/// <summary>
	/// Keeps the list order and leaves out the main autosave key and every per-step autosave name.
	/// </summary>
	public ArrayList saveGameNames() 
	{
		ArrayList names = new ArrayList();
		
		foreach(string name in saveGames)
		{
			if(name == "BBAutosaveBookmarkNameKey") {
				continue;
			}
			if(name.StartsWith("BBAutosaveBookmarkStep_")) {
				continue;
			}

			names.Add (name);
		}
		return names;
	}
	
	// the count of bookmarks to play with, relays to config to see if we're allowed unlimited
	public int availableBookmarkCount()
	{
		// Unlimited mode reports a fixed 10 and ignores the stored count.
		if(BBConfigManager.instance.boolForKey("allowUnlimitedBookmarks")) {
			return 10;
		}
		
		return PlayerPrefs.GetInt("BBUnusedBookmarkCount", 0);
	}
	
	// use the next bookmark, save the last game
	public void useNextBookmarkForCharacter(BBCharacter theCharacter, int displayID)
	{
		// get the next bookmark if we can
		int count = availableBookmarkCount();
		// With no bookmarks left, nothing is saved.
		if(count < 1) {
			return;
		}
		
		count--;
		
		PlayerPrefs.SetInt("BBUnusedBookmarkCount", count);
		
		string uniqueName = bookmarkNameForCharacter(theCharacter, displayID);
		saveCharacterWithName(theCharacter, uniqueName);
		
		
	}

	/// <summary>
	/// Fills "&lt;insert&gt;" in the configured name with the section ID. If that name is taken, it
	/// tries the same name followed by " #2", then " #3", and so on. Once the counter passes 1000,
	/// it returns the plain name, which is already in use.
	/// </summary>
	string bookmarkNameForCharacter(BBCharacter theCharacter, int sectionID)
	{
		string template = BBConfigManager.instance.stringForKey("bookmark name");
		template = template.Replace("<insert>", "" + sectionID);
		
		string attempt = template;
		int counter = 2;
		while( saveGames.Contains(attempt) ) {
			attempt = template + " #" + counter;
			counter ++;
			if(counter > 1000) {
				return template;	
			}
		}
		
		return attempt;
	}

}
