/*
 * Sets up the game controller for a book and loads a scene in the background. A touch locates the
 * scene loader, then setBookToLoad picks the book named by the config value under bookPrefixKey,
 * sets the book mode, resets or reloads the character and starts the load. loadLevelInBackground
 * loads the scene with no book setup.
 */
using UnityEngine;

public class BBLoadBookAction : MonoBehaviour
{
	public string sceneToLoad;
	public string bookPrefixKey;
	public bool isGameBook;
	public bool resetCharacter;
	BBSceneLoadController loader;

	void doTouchUp()
	{
		loader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		if(loader == null) { print("CANNOT FIND SCENE LOADER!!"); return; }

		// A null key skips setup, so a touch then loads no scene at all.
		if(bookPrefixKey != null)
		{
			setBookToLoad();
		}
	}

	public virtual void setBookToLoad()
	{
		if(loader == null) 
		{ 	loader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
			if (loader == null) { print("CANNOT FIND SCENE LOADER!!"); return; }
		}

		if (BBGameController.instance == null) //for iCade -- move from main screen to specific book with a dialog crashes...game controller is null, life stat does not exist
		{ loader.loadLevelInBackground(sceneToLoad); return; }

		BBBook newBook = BBGameController.bookWithName(BBConfigManager.instance.stringForKey(bookPrefixKey));
		BBGameController.instance.book = newBook;
		BBGameController.instance.nonGameBook = !isGameBook;
		// A reset character immediately receives one CharacterFullyCreated item.
		if(resetCharacter)
		{
			BBGameController.instance.resetCharacter();
			BBGameController.instance.character.pickupItemWithID("CharacterFullyCreated", 1);
		}
		else
		{
			BBGameController.instance.loadCharacter();
		}

		// Only non-gamebooks are moved to section 1 here.
		if(isGameBook == false)
		{
			BBGameController.instance.changeSection(1);
		}

		loader.loadLevelInBackground(sceneToLoad);
	}

	public void loadLevelInBackground()
	{
		if(loader == null) 
		{ 	loader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
			if (loader == null) { print("CANNOT FIND SCENE LOADER!!"); return; }
		}

		loader.loadLevelInBackground(sceneToLoad);
	}
}
