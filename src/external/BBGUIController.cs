/*
 * Gives global access to one GUI skin through a lazily found scene object.
 */
using UnityEngine;

public class BBGUIController : MonoBehaviour {	
	public GUISkin skin;
	
	// ~~~ SINGLETON STUFF! ~~~
	
	private static BBGUIController sharedInstance = null;
	/// <summary>
	/// On first access it searches the scene for the component and caches it. If none exists it
	/// logs and returns null, and it searches again on the next access.
	/// </summary>
	public static BBGUIController instance {
		get {
				if (sharedInstance == null)
				{
						sharedInstance = FindObjectOfType(typeof(BBGUIController)) as BBGUIController;
						if (sharedInstance == null) { Debug.Log("Could not locate a BBGUIController object. You have to have exactly one BBGUIController in the scene."); }
				}

				return sharedInstance;
		}
	}
	
	public static void setSkin(){
		GUI.skin = instance.skin;
	}
}
