/*
 * A scene singleton found on first use holding screenshot flags. Start sets every flag to false,
 * so values saved in the scene do not carry into play. If no instance exists, the property logs
 * and returns null.
 */
using UnityEngine;

public class BBScreenShotController : MonoBehaviour {
	
	static BBScreenShotController sharedInstance = null;
	public static BBScreenShotController instance {
	    get {
	        if (sharedInstance == null) {
	            sharedInstance = FindObjectOfType(typeof (BBScreenShotController)) as BBScreenShotController;
	 
	            if (sharedInstance == null) {
	                Debug.Log("Could not locate a BBScreenShotController object. You have to have exactly one BBScreenShotController in the scene.");
	            }
	        }
	        return sharedInstance;
	    }
	}
	
	public bool showAllAchievements=false;
	public bool showRandomAchievements=false;
	public bool				pauseCombat=false;
	// Use this for initialization
	void Start () {
		showAllAchievements=false;
		showRandomAchievements=false;
		pauseCombat=false;
	}
}
