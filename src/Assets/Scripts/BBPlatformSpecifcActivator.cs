/*
 * Keeps this object only when the running platform is in platforms. Otherwise, or with an empty
 * list, it is destroyed in Start.
 */
using UnityEngine;

public class BBPlatformSpecifcActivator : MonoBehaviour {
	
    public RuntimePlatform[] platforms;
	
	// Use this for initialization
	void Start () {
		
        foreach(RuntimePlatform platform in platforms){
            if(Application.platform == platform){
                return;
            }
        }
        
        Destroy(gameObject);
	}
}
