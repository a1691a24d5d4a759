/*
 * Switches the game language from a button. It maps the chosen enum value to a language code,
 * reloads the book, achievements and config listeners in that order, then reloads the scene given
 * by sceneToLoadNumber in the background.
 */
using UnityEngine;

public class BBChangeLanguageAction : MonoBehaviour {
	public BBLanguage language;
	public int sceneToLoadNumber = 1;
	
	void OnClick () {
		// A language other than these three changes no setting, but the reload steps below still
		// run.
		if(language == BBLanguage.ENGLISH)
		{
			BBConfigManager.instance.changeLanguage("en");	
		}
		if(language == BBLanguage.FRENCH)
		{
			BBConfigManager.instance.changeLanguage("fr");	
		}
		if(language == BBLanguage.SPANISH)
		{
			BBConfigManager.instance.changeLanguage("es");	
		}
		
		BBGameController.reloadMainBook();
		BBAchievementController.instance.reloadAchievements();
		BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		
		
		reloadMainMenu();
	}
	
	void reloadMainMenu()
	{
		// If no scene loader exists, this only prints a message and the scene stays as it is.
		BBSceneLoadController sceneLoader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		if(sceneLoader == null)
		{
			print ("CANNOT FIND SCENE LOADER!!");
			return;
		}
		
		sceneLoader.loadLevelInBackground(sceneToLoadNumber);
	}
}
