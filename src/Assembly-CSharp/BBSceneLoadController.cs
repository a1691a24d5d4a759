/*
 * Loads scenes through the object named "BBSceneLoader" by sending it "fadeAndloadScene", and
 * loads directly without a fade if that object is missing. The main menu by name, and any numbered
 * scene, go through the loader's numbered-scene fields; the main menu becomes scene 1.
 */
using UnityEngine;

public class BBSceneLoadController : MonoBehaviour 
{
	public GameObject backgroundLoader;
	
	public virtual void loadLevelInBackground(string sceneToLoad)
	{
		backgroundLoader = GameObject.Find("BBSceneLoader");
		
		if(backgroundLoader == null) {
			Debug.Log("CANNOT FIND LOAD FADER! JUST LOADING WITH NO FADE");
			Application.LoadLevel(sceneToLoad);
			return;
		}
		
		// some special case here for loading the main menu
		if(sceneToLoad == "mainMenu" || sceneToLoad == "MainMenu") {
			BBSceneLoader loader = backgroundLoader.GetComponent(typeof(BBSceneLoader)) as BBSceneLoader;
			if(loader != null) {
				loader.loadNumberedScene = true;
				loader.sceneNumber = 1;
			}
		}

		// DontRequireReceiver means no error is raised if nothing on the object handles the
		// message.
		backgroundLoader.SendMessage("fadeAndloadScene", sceneToLoad, SendMessageOptions.DontRequireReceiver);	
	}
	
	public virtual void loadLevelInBackground(int sceneToLoadNumber)
	{
		backgroundLoader = GameObject.Find("BBSceneLoader");
		
		if(backgroundLoader == null) {
			Debug.Log("CANNOT FIND LOAD FADER! JUST LOADING WITH NO FADE");
			Application.LoadLevel(sceneToLoadNumber);
			return;
		}
		
		BBSceneLoader loader = backgroundLoader.GetComponent(typeof(BBSceneLoader)) as BBSceneLoader;
		if(loader != null) {
			loader.loadNumberedScene = true;
			loader.sceneNumber = sceneToLoadNumber;
		}
		
		// An empty name is sent because the number set on the loader above identifies the scene.
		backgroundLoader.SendMessage("fadeAndloadScene", string.Empty, SendMessageOptions.DontRequireReceiver);
	}
}
