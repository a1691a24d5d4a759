/*
 * Loads the main book as a non-gamebook at section 0 and opens GamePage in the background.
 */
using UnityEngine;

public class BBShowCreditsAction : MonoBehaviour {

	// called from inspector
	void doTouchUp()
	{
		showCredits();
	}

	public void showCredits()
	{
		// The loader is checked before any controller state is changed, so a missing loader leaves
		// the current book untouched.
		BBSceneLoadController loader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		if(loader == null) { print("CANNOT FIND SCENE LOADER!!"); return; }
		BBGameController.loadMainBook();
		BBGameController.instance.nonGameBook = true;
		BBGameController.instance.loadCharacter();
		BBGameController.instance.changeSection(0);
		loader.loadLevelInBackground("GamePage");
	}
}
