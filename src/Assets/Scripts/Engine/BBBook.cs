/*
 * Loads a book's JSON into masterTable and indexes its "meta" entries by gameID. It prefers an
 * external copy in the documents directory and otherwise uses the one bundled in Resources.
 * BBSection objects are built on demand from the "section_N" token lists and are cached. The
 * constructor parses before updateConfig, because config, item lookups and sections all read the
 * tables that parseMeta fills. saveBookToPersistentStorage writes masterTable to the path that
 * bookFileRawContents checks first, so a saved book replaces the bundled one on the next load.
 */
using System;
using System.Collections;
using UnityEngine;

using Object = UnityEngine.Object;
using IO = System.IO;

public class BBBook {

	public string					bookName;
	public Hashtable				sectionMap;
	public Hashtable				imageMeta;
	public Hashtable				masterTable;
	private Hashtable				engineConfigTable;
	public ArrayList				allItems		= new ArrayList();
	
	private Hashtable				sectionCache	= new Hashtable();
	/// <summary>
	/// Each gameID is stored twice, under its own case and in lower case, so the same Hashtable
	/// appears twice in Values.
	/// </summary>
	private Hashtable				itemHash		= new Hashtable();
	
	public BBBook(string theBookName)
	{
		bookName = theBookName;
		parseMeta();
		updateConfig();
	}
	
	public void updateConfig()
	{
		// Book config is reset first. Engine config entries are added next, then the value tables
		// of the gameLevelConfig and bookLevelConfig items.
		BBConfigManager.instance.resetBookConfig();
		
		if (engineConfigTable != null) {
			BBConfigManager.instance.addGameConfigEntries(engineConfigTable);
		}
		
		foreach( Hashtable  item in gameObjectsOfType("gameLevelConfig")) {
			Hashtable inner = item["value"] as Hashtable;
			BBConfigManager.instance.addGameConfigEntries(inner);
		}
		foreach( Hashtable  item in gameObjectsOfType("bookLevelConfig")) {
			Hashtable inner = item["value"] as Hashtable;
			BBConfigManager.instance.addBookConfigEntries(inner);
		}
	}
	
	public ArrayList gameObjectsOfType(string type)
	{
		ArrayList result = new ArrayList();
		foreach( Hashtable item in itemHash.Values) {
			// The Contains check drops the second copy of each item, which comes from the
			// lower-case key.
			if ((item["type"] as string) == type && !result.Contains(item)) {
				result.Add(item);
			}
		}
		return result;
	}
	
	public ArrayList allGameIDs()
	{
		ArrayList result = new ArrayList();
		foreach( Hashtable item in itemHash.Values ) {
			// Both keys of an item give the same gameID, so each ID is returned once, in its
			// original case, and the list is sorted.
			if (!result.Contains(item["gameID"])) result.Add(item["gameID"]);
		}
		result.Sort();
		return result;
	}
	
	public void preloadAllSections()
	{
		foreach (string key in sectionMap.Keys) {
			// Section map keys are strings and must parse as integers; a non-numeric key throws.
			cacheSectionWithID(int.Parse(key));
		}
	}
	
	public void saveBookToPersistentStorage()
	{
		string dir = BBSystemHelper.documentsDirectory();
		string path = dir + "/" + bookName + BBConfigManager.instance.externalFileCode + "_external.txt";

		Debug.Log("saving book to persistent storage: " + path);
		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(masterTable), path);
	}
	
	public string bookFileRawContents()
	{
		// in the documents directory
		string dir = BBSystemHelper.documentsDirectory();
		string path = dir + "/" + bookName + BBConfigManager.instance.externalFileCode + "_external.txt";
		if (IO.File.Exists(path)) {
			Debug.Log("loading book from: " + path);
			return BBSystemHelper.stringWithContentsOfFile(path);
		}
		
		// in the resource directory
        Debug.Log("loading book from: GAML/" + bookName);
        TextAsset book = Resources.Load("GAML/" + bookName) as TextAsset;
		if (book == null)
			return null;
        return book.text;
	}
	
	public void parseMeta()
	{
		string content = bookFileRawContents();
		// If no book is found, masterTable and itemHash stay empty or null, and updateConfig then
		// adds only the reset config.
		if (content == null) {
			Debug.Log("CANNOT FIND META BOOK FILE, (I have looked everywhere for it!)");
			return;
		}
		
		masterTable = (Hashtable)BBJSONParser.JsonDecode(content);
				
		sectionMap = masterTable["map"] as Hashtable;
		
		ArrayList sections = masterTable["meta"] as ArrayList;
		foreach (Hashtable  section in sections) {
			// Entries without a gameID are not indexed and cannot be looked up.
			if (section["gameID"] != null) {
				string gameID = section["gameID"] as string;
			
				itemHash[gameID] = section;
				itemHash[gameID.ToLower()] = section;
			}
		}
		
		engineConfigTable = masterTable["engineConfig"] as Hashtable;
		
		string imageMetaPath = imagesDirectoryLowrez();
		
		// imagesDirectoryLowrez returns the highrez path, so this fallback is used only when that
		// lookup yields null.
		if (imageMetaPath == null) {
			imageMetaPath = "GAML/" + bookName + "Images/";
		}
		
		imageMetaPath = imageMetaPath + "imageSizeConfig";
		
		TextAsset metaFile = Resources.Load(imageMetaPath) as TextAsset;
		// If the size file is missing, imageMeta stays null and imageSizeForKey returns the
		// configured native size.
		if (metaFile == null) {
			return;
		}
		imageMeta = (Hashtable)BBJSONParser.JsonDecode(metaFile.text);
	}
	
	public Vector2 imageSizeForKey(string key)
	{
		if (imageMeta != null && imageMeta.Contains(key)) {
			string meta = imageMeta[key] as string;

			return BBConfigManager.vector2FromString(meta);
		}
		return BBConfigManager.instance.inlineImageNativeSize;
	}
	
	public string imagesDirectoryHighrez()
	{
		if (engineConfigTable == null)
		{
			return "GAML/"+bookName+"ImagesHIGH/";
		}
		
		if (engineConfigTable.ContainsKey("book images directory highrez")) {
			return engineConfigTable["book images directory highrez"] as string;
		}
		return "GAML/"+bookName+"ImagesHIGH/";
	}
	
	public string imagesDirectory()
	{
		return imagesDirectoryHighrez();
	}

	public string imagesDirectoryLowrez()
	{
		return imagesDirectoryHighrez();
	}
	
	public string resourceDirectory()
	{
		return "GAML/"+bookName+"/";
	}
	
	/// <summary>
	/// With "DoorKey" stored, both "DoorKey" and "doorkey" find it, but "DOORKEY" does not.
	/// </summary>
	public Hashtable gameObjectWithID(string theID)
	{
		if (theID == null)
			return null;
		
		// we stored the key both lowercase and normal, for quicker lookup there
		return itemHash[theID] as Hashtable;
	}
	
	public BBSection sectionWithID(int sectionID)
	{
		// Cache keys are "section"+id, while masterTable keys are "section_"+id.
		BBSection section = sectionCache["section"+sectionID] as BBSection;
		if (section != null)
			return section;
		
		cacheSectionWithID(sectionID);
		return sectionCache["section"+sectionID] as BBSection;
	}
	
	public void cacheSectionWithID(int sectionID)
	{
		BBSection section = loadSectionFromDiskWithID(sectionID);
		sectionCache["section"+sectionID] = section;
	}
	
	/// <summary>
	/// The tokens are read from masterTable in memory, with no file access. A missing section key
	/// passes a null list to BBSection.
	/// </summary>
	public BBSection loadSectionFromDiskWithID(int sectionID)
	{
		string sectionKey = "section_"+sectionID;
		
		ArrayList array = masterTable[sectionKey] as ArrayList;
		
		return new BBSection(sectionID, array, sectionMap);
	}
	
	/// <summary>
	/// Returns the raw token list without building or caching a BBSection.
	/// </summary>
	public ArrayList sectionTokensWithID(int sectionID)
	{
		string sectionKey = "section_"+sectionID;
		return masterTable[sectionKey] as ArrayList;
	}
}
