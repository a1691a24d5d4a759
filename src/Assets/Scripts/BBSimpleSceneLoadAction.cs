using UnityEngine;

/// <summary>
/// Loads a scene in the background on click, either by build index or by name. Nothing loads if no
/// scene loader is present.
/// </summary>
public class BBSimpleSceneLoadAction : MonoBehaviour {
	// Use number if set, otherwise use name
	public string sceneToLoad;
	public int sceneToLoadNumber = -1;
	
	public void OnClick() {
		BBSceneLoadController sceneLoader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		if(sceneLoader == null)
		{
			print ("CANNOT FIND SCENE LOADER!!");
			return;
		}
		
		// The default of -1 makes the name path the one that runs unless an index of zero or more
		// is set.
		if(sceneToLoadNumber >= 0)
		{
			sceneLoader.loadLevelInBackground(sceneToLoadNumber);
		}
		else 
		{
			sceneLoader.loadLevelInBackground(sceneToLoad);
		}
	}
}
