/*
 * Switches to a saved bookmark behind a fade. It closes the settings window and starts a fade-out.
 * Once the fader stops animating, it loads the saved game, clears the layout's image cache,
 * reflows the master layout to the loaded section, flips pages and fades back in.
 */
using UnityEngine;
using System.Collections;

public class BBBookmarkLoader : MonoBehaviour {
	
	public BBFader fader;
	public string bookmarkToLoad;

    public void fadeAndloadBookmark (string scene) {
		BBNotificationServer.instance.postNotification("BBCloseSettingsWindow");
		//load subsection and let master layout reflow

		bookmarkToLoad = scene;
		
		fader.startFade();
		
		StartCoroutine(backgroundLoad());
	}
	
	public void loadComplete(){
	}
	
	IEnumerator backgroundLoad(){
		// Polls every 0.1 seconds, so the load and reflow begin only after the fade-out has
		// finished.
		while(fader.isAnimating){
			yield return new WaitForSeconds(0.1f);
		}
		
	    BBGameController.instance.loadSavedGame(bookmarkToLoad);
		
        BBMasterLayout layoutControl = FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout;
        layoutControl.imageManager.clearCache();
        layoutControl.reflowWithSection(BBGameController.instance.section);
        layoutControl.pageFlipper.doSectionChangeFlip(false);
        fader.startFadeIn(true);
	}

}
