/*
 * Base class for touch handlers that BBTouchController calls each frame once registered;
 * subclasses override the virtual callbacks, whose defaults only print, and movementObject
 * defaults to this GameObject.
 */
using UnityEngine;
using System.Collections;

public class BBTouchable : MonoBehaviour {
    
    public GameObject movementObject;
    
    void Awake() 
    {
        if (movementObject == null)
        {
            movementObject = gameObject;
        }
    }
    
    public virtual void singleTouch(BBTouchEvent touch) 
    {
        print("single touch " + name + touch.touchID);
    }
    
    public virtual void multiTouch(ArrayList touches) 
    {
        print("multi touch" + name);
    }
    
    public virtual void finishedCycle() 
    {
        print("finishedCycle" + name);
    }
        
}
