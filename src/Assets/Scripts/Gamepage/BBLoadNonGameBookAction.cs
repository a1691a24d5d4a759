/*
 * Opens a non-gamebook on the GamePage scene at section 1, after loading the character. The book
 * comes from bookName when it is longer than one character, and otherwise from the config value
 * stored under bookKey, which defaults to rules.
 */
using UnityEngine;

public class BBLoadNonGameBookAction : MonoBehaviour
{
	public string bookKey = "rules";
	public string bookName = string.Empty;
	
	void doTouchUp()
	{
		BBBook bookToLoad;

		if(bookName.Length > 1)
		{
			bookToLoad = BBGameController.bookWithName(bookName);
		}
		else
		{
			bookToLoad = BBGameController.bookWithName(BBConfigManager.instance.stringForKey(bookKey));
		}

		BBGameController.instance.book = bookToLoad;
		BBGameController.instance.nonGameBook = true;
		BBGameController.instance.loadCharacter();
		BBGameController.instance.changeSection(1); // not section 0
		
		// By the time the loader is checked, the controller's book, mode and section have already
		// changed.
		BBSceneLoadController loader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		if(loader == null) { print("CANNOT FIND SCENE LOADER!!"); return; }
		loader.loadLevelInBackground("GamePage");
	}
}
