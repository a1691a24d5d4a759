/*
 * Enables or disables this object once in Start, depending on whether the device is a tablet.
 */
using UnityEngine;

public class BBOrientationTabletActivator : MonoBehaviour {

	public bool activateWhenTablet;

	// Use this for initialization
	void Start () {
	
	    // The four branches reduce to: active exactly when isTablet equals activateWhenTablet. A
	    // tablet with activateWhenTablet false is hidden; a phone with it false is shown.
	    if(BBOrientationController.instance.isTablet && activateWhenTablet){
	        gameObject.SetActive(true);
	        
	    } else if(BBOrientationController.instance.isTablet && !activateWhenTablet){
	        gameObject.SetActive(false);
	        
	    } else if(!BBOrientationController.instance.isTablet && activateWhenTablet){
	        gameObject.SetActive(false);
	        
	    } else if(!BBOrientationController.instance.isTablet && !activateWhenTablet){
	        gameObject.SetActive(true);
	        
	    }
	
	}

}
