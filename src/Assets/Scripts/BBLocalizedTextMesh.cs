/*
 * Fills a text component with the config string for key and refills it on BBConfigDidUpdate. The
 * text goes to the first component found, in this order: BBAutoSizeText, then BBMultiLineText,
 * then a plain TextMesh given the label font.
 */
using UnityEngine;

public class BBLocalizedTextMesh : MonoBehaviour
{
    public string key;

    /// <summary>
    /// Cleared by updateLocalContent, so Start skips its own fill if the content was already set
    /// before Start ran.
    /// </summary>
    bool notUpdated = true;

    void Start ()
    {
        if(notUpdated){
            updateLocalContent();
        }
        
        // Without a notification server the text is still filled once but not refreshed on config
        // changes.
        if(BBNotificationServer.instance != null){
            BBNotificationServer.instance.addObserver(gameObject, "BBConfigDidUpdate");
        }
        
    }
    
    public void BBConfigDidUpdate(){
        updateLocalContent();
    }
    
    public void updateLocalContent(){
        
        notUpdated = false;

        string newText = BBConfigManager.instance.stringForKey(key);
        
        BBAutoSizeText theAutoText = (BBAutoSizeText)GetComponent(typeof(BBAutoSizeText));
        
        if(theAutoText != null){
            theAutoText.setContent(newText);
            return;
        }
        
        BBMultiLineText theMultiLineText = (BBMultiLineText)GetComponent(typeof(BBMultiLineText));
        
        if(theMultiLineText != null){
            theMultiLineText.setContent(newText);
            return;
        }
        
        
        TextMesh theMesh = (TextMesh)GetComponent(typeof(TextMesh));
        theMesh.text = newText;
        BBFontController.setLabelFont(theMesh);

    }

}
