/*
 * Menu control that steps a stored font size up or down by 1, within [minFontSize, maxFontSize].
 * Each change is saved to PlayerPrefs under BBFontSize, shown on sizeLabel, and announced with a
 * BBUpdateFont notification. The value is read back in Start, defaulting to 10.
 */
using UnityEngine;

public class BBFontSizeControl : BBMenuButton {

     public BBAutoSizeText sizeLabel;
     public BBAutoSizeText nameLabel;
	
	private float fontSize;
	public float minFontSize = 5f;
	public float maxFontSize = 15f;

    // Use this for initialization
    void Start () {
		// The stored value is shown as read, without clamping to the min and max.
		fontSize = PlayerPrefs.GetFloat("BBFontSize", 10);
        sizeLabel.setContent(string.Empty + fontSize);
    }
	
	public void setItemFontColor(Color color){
		sizeLabel.gameObject.renderer.material.color = color;
		nameLabel.gameObject.renderer.material.color = color;
	}
	
	public virtual void layoutSubviews(){
		float fontScale = BBConfigManager.instance.floatForKey("unityMenuLabelFontScale");				
		// DontRequireReceiver means a label object without a setContentScale handler is skipped
		// without an error.
		sizeLabel.gameObject.SendMessage("setContentScale", fontScale, SendMessageOptions.DontRequireReceiver);
		nameLabel.gameObject.SendMessage("setContentScale", fontScale, SendMessageOptions.DontRequireReceiver);
	}

    public void plusSize () {
		fontSize += 1;
		// At the default max of 15, pressing plus gives 16, which is clamped back to 15. The value
		// is still saved and the notification still posted.
		if(fontSize > maxFontSize){
			fontSize = maxFontSize;
		}	
		PlayerPrefs.SetFloat("BBFontSize", fontSize);
        sizeLabel.setContent(string.Empty + fontSize);
        BBNotificationServer.instance.postNotification("BBUpdateFont");
    }

    public void minusSize () {		
		fontSize -= 1;
		if(fontSize < minFontSize){
			fontSize = minFontSize;
		}
		PlayerPrefs.SetFloat("BBFontSize", fontSize);
        sizeLabel.setContent(string.Empty + fontSize);
        BBNotificationServer.instance.postNotification("BBUpdateFont");
    }

}
