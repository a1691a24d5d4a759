/*
 * Steps the stored font size by fontAdjustmentStep and keeps it inside the configured limits. It
 * shows the new value in the label and tells listeners to update fonts. A negative step makes the
 * same component work as a decrease button.
 */
using UnityEngine;

public class BBFontSizeAdjustmentAction : MonoBehaviour {
	public UILabel fontSizeLabel;
	public int fontAdjustmentStep = 1;
	
	void Start ()
	{
		// PlayerPrefs returns 10 when no font size has been saved yet.
		float fontSizeFromPrefs = PlayerPrefs.GetFloat("BBFontSize", 10);
		fontSizeLabel.text = string.Empty + fontSizeFromPrefs;
	}
	
	void doTouchUp()
	{
		float fontSizeFromPrefs = PlayerPrefs.GetFloat("BBFontSize", 10);
		int maxSize = BBConfigManager.instance.intForKey("maxFontSize");
		int minSize = BBConfigManager.instance.intForKey("minFontSize");
		// Example: stored 10, step 1, max 14 gives 11; stored 14 gives 15, which is clamped back
		// to 14.
		fontSizeFromPrefs += fontAdjustmentStep;
		if(fontSizeFromPrefs > maxSize)
		{
			fontSizeFromPrefs = maxSize;	
		}
		
		// The minimum is applied last, so if minFontSize is configured above maxFontSize the
		// minimum wins.
		if(fontSizeFromPrefs < minSize)
		{
			fontSizeFromPrefs = minSize;	
		}
		
		PlayerPrefs.SetFloat("BBFontSize", fontSizeFromPrefs);
		
		fontSizeLabel.text = string.Empty + fontSizeFromPrefs;
		
		BBNotificationServer.instance.postNotification("BBUpdateFont");
	}
}
