using UnityEngine;


public class BBBackingPanel : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Method name matches this notification, so posting it destroys the panel.
        BBNotificationServer.instance.addObserver(gameObject, "BBCloseBackingPanel");
    }
    
    // Update is called once per frame
    void Update ()
    {

    }
    
    /// <summary>
    /// Name must match the notification registered in Start.
    /// </summary>
    public void BBCloseBackingPanel(){
        Destroy(gameObject);
    }
}
