/*
 * Shows the name of the character's best-damage item in an auto-sized label, or blank text when
 * bestDamage returns null. The label is first filled after late load and is refreshed on each
 * BBUpdateCharacterStats notification.
 */
using UnityEngine;

public class BBBestDamageItemName : MonoBehaviour
{
    
    public BBAutoSizeText theText;
    
    // Use this for initialization
    public void Start ()
    {
        BBNotificationServer.instance.registerForLateLoad(this.gameObject);
    }

    /// <summary>
    /// Subscribes here rather than in Start, after the notification server's late-load callback.
    /// </summary>
    public void lateLoad(){
        BBNotificationServer.instance.addObserver(gameObject, "BBUpdateCharacterStats");
        updateMe();    
    }

    public void BBUpdateCharacterStats()
    {
        updateMe();    
    }
    
    void updateMe(){
        BBInventoryItem item = BBGameController.instance.character.bestDamage();
    
        if(item == null){
            theText.setContent(string.Empty);
        } else {
            theText.setContent(item.name);
        }
    }
    
    
}
