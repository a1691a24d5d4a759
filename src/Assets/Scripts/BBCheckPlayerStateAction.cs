/*
 * Decides where a player goes after pressing continue. The main book and the character are loaded
 * before any checks. A new player goes to BookCover. A dead player with placed bookmarks is
 * offered a popup to resume from the last bookmark or restart, and one without bookmarks restarts.
 * Anyone else resumes at the character's current section on GamePage.
 */
using UnityEngine;

public class BBCheckPlayerStateAction : MonoBehaviour {

	public void OnClick()
	{
		// The book and character must be loaded first, since every check below reads the character
		// and game state.
		BBGameController.loadMainBook();
		
		BBGameController.instance.loadCharacter();
		
		
		// This fade runs before the branching, so it happens on every path out of this method.
		if(BBConfigManager.instance.boolForKey("backgroundMusicOnlyInMenu"))
		{
			BBNotificationServer.instance.postNotification("BBCrossfadeToNothing");	
		}
		
		if(BBGameController.instance.character.isNewPlayer())
		{
			restartBook();
			return;
		}
				
		// The dead-player check comes after the new-player check, so a new player always restarts,
		// whatever the bookmarks.
		if(BBGameController.instance.deadPlayer())
		{
			if(BBGameController.instance.hasPlacedBookmarks())
			{
				showBookmarkPopup();	
				return;
			}
			restartBook();
			return;
		}
		
		
		BBGameController.instance.loadCurrentCharacterSection();
		
		BBSceneLoadController sceneLoader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		if(sceneLoader == null)
		{
			print ("CANNOT FIND SCENE LOADER!!");
			return;
		}
		
		sceneLoader.loadLevelInBackground("GamePage");
	}
	
		/// <summary>
		/// Restarting only loads the BookCover scene; it does not reset the character here.
		/// </summary>
		public void restartBook()
	{
		BBSceneLoadController sceneLoader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		if(sceneLoader == null)
		{
			print ("CANNOT FIND SCENE LOADER!!");
			return;
		}
		
		sceneLoader.loadLevelInBackground("BookCover");
	}
	
	public void showBookmarkPopup()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("bookmark endgame"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("bookmark endgame goto last"));
		// Popup buttons call methods on this game object by name, so gotoLastBookmark and
		// restartBook must keep these exact names.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "gotoLastBookmark", gameObject);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("bookmark endgame restart"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "restartBook", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();	
	}
	
	public void gotoLastBookmark()
	{
		// The last bookmark has to be restored before the current section is loaded, because that
		// load reads the restored position.
		BBGameController.instance.loadLastBookmark();
		
		BBGameController.instance.loadCurrentCharacterSection();
		
		BBSceneLoadController sceneLoader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		if(sceneLoader == null)
		{
			print ("CANNOT FIND SCENE LOADER!!");
			return;
		}
		
		sceneLoader.loadLevelInBackground("GamePage");
	}
}
