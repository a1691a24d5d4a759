/*
 * Represents one named save slot. It writes a character's archive representation as JSON to the
 * documents file "savegames_" plus the name, and rebuilds a BBCharacter from that file on demand.
 * After a write, the held character is dropped, so the next read comes from disk; after a read,
 * the result is cached.
 */
using UnityEngine;
using System.Collections;


public class BBSavedGame 
{
	public string saveName;
	private BBCharacter character;

	public BBSavedGame(string saveGameName)
	{
		saveName = saveGameName;
		character = null;
	}
	
	// this is a save game which gets its character replaced and cached...
	public BBSavedGame(BBCharacter aCharacter, string saveGameName)
	{
		saveName = saveGameName;
		character = aCharacter;
		
		cacheCharacterToDisk();
	}
	
	public static void saveGame(BBCharacter aCharacter, string saveGameName)
	{
		// Writes at once and keeps no reference to the character afterwards.
		BBSavedGame newGame = new BBSavedGame(saveGameName);
		newGame.character = aCharacter;
		newGame.cacheCharacterToDisk();
	}

	public void cacheCharacterToDisk()
	{
		if(character == null) return;
		
		// do archiving here
		System.Collections.Hashtable representation = character.archiveRepresentation();
		
		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(representation), filepath());
		
		// kill character cache
		character = null;	
	}

	
	public string filepath()
	{
		string filesafename = "savegames_" + saveName;
		
		string docsDir = BBSystemHelper.documentsDirectory();
		
		return docsDir + filesafename;
	}
	
	
	public BBCharacter savedCharacter()
	{
		if(character != null) {
			return character;
		}
		
		// A missing or empty file gives null; otherwise the contents are taken to be a JSON
		// object.
		string content = BBSystemHelper.stringWithContentsOfFile(filepath());
		if(content == null) {
			return null;
		}
		
		
		if(content.Length == 0) {
			return null;
		}
		
		
		Hashtable representation = (Hashtable) BBJSONParser.JsonDecode(content);
		
		
		// now construct a new character with that information...
		
		BBCharacter theCharacter = new BBCharacter(representation);
		
		character = theCharacter;
		return character;
	}
}
