/*
 * Shows the current font style's name on a label and, on each touch, steps the font set by
 * fontAdjustmentStep. The label is filled from config in lateLoad, and again after each step,
 * before BBUpdateFont is posted.
 */
using UnityEngine;

public class BBFontStyleAdjustmentAction : MonoBehaviour 
{
	public UILabel fontStyleLabel;
	public int fontAdjustmentStep = 1;
	
	public void Start()
	{
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad()
	{
		// The config key is the current text font key followed by " font name".
		string key = BBFontController.instance.keyForTextFont()+" font name";
		fontStyleLabel.SendMessage("setLabelContent",BBConfigManager.instance.stringForKey(key),SendMessageOptions.DontRequireReceiver);
	}
	
	void doTouchUp()
	{
		BBFontController.instance.incrementFontSetIndex(fontAdjustmentStep);
		string key = BBFontController.instance.keyForTextFont()+" font name";
		fontStyleLabel.SendMessage("setLabelContent",BBConfigManager.instance.stringForKey(key),SendMessageOptions.DontRequireReceiver);
		
		
		// Posted after the label is updated, so the label already shows the new name when
		// listeners react.
		BBNotificationServer.instance.postNotification("BBUpdateFont");
		
	}	
	
}
