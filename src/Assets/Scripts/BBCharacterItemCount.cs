/*
 * Shows how many of the item named gameID the character holds. The count is refreshed after late
 * load and on each BBUpdateCharacterStats notification.
 */
using UnityEngine;


public class BBCharacterItemCount : MonoBehaviour
{

    public TextMesh theMesh;
    public string gameID;
    public bool showsOnZero;
    public int count;

    // Use this for initialization
    public void Start ()
    {
        BBNotificationServer.instance.registerForLateLoad(this.gameObject);
    }
    
    public void lateLoad(){
        BBNotificationServer.instance.addObserver(gameObject, "BBUpdateCharacterStats");
        updateMe();    
    }
    
    public void BBUpdateCharacterStats()
    {
        updateMe();
    }

    void updateMe () {

        count = BBGameController.instance.character.inventoryItemQuantity(gameID);
        
        // A zero count shows "0" when showsOnZero is set and blank text otherwise; any other count
        // is written as its number.
        if (count == 0) {
            if (showsOnZero) {
                theMesh.text = "0";
            } else {
                theMesh.text = string.Empty;
            }
            
        } else {
            theMesh.text = string.Empty + count;
        }
    }
}
