/*
 * A gallery cover button unlocked by an achievement. Once the achievement is gained it shows a
 * scaled thumbnail and, on click, opens a fixed texture in bigImage with the chosen backdrop
 * color. Before that, a click shows the achievement popup instead. A stored language setting of
 * "fr" swaps in the French texture at Start.
 */
using UnityEngine;

public class BBGalleryCoverButton : MonoBehaviour {
	
	public	string 	achievementID="111HartleyMasterpiece";
	public	UISprite 	mySprite;
	
	public	Texture	forceBigTexture;
	public	Texture	forceBigTexture_fr;
	public	string 	thumbImageName="altCoverThumb~ipad";
	
	public bool					didAchieve=false;
	
	public	Color	backdropColor=Color.black;
	
	public	float	forceWidth=640f;
	public	float	forceHeight=960f;
	
	public float	spriteSizeFactor=0.55f;
	
	public void Start() {
		string language = PlayerPrefs.GetString("au.com.privivel.language","en");
		if(language=="fr") {
			forceBigTexture=forceBigTexture_fr;
		}
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad() {
		updateDisplay();
	}
	
	public void updateDisplay() {
		if(achievementID.Length<1) return;
		// Only a gained achievement reveals the thumbnail and sets didAchieve; otherwise the
		// sprite is left untouched.
		if(BBAchievementController.instance.hasGainedAchievement(achievementID)==true) {
			if(mySprite==null) return;
			mySprite.gameObject.SetActive(true);
			mySprite.spriteName=thumbImageName;
			mySprite.MakePixelPerfect();
			// MakePixelPerfect sets the native size, which is then scaled by spriteSizeFactor, so
			// 0.55 gives 55%.
			mySprite.gameObject.transform.localScale=mySprite.gameObject.transform.localScale* spriteSizeFactor;
			didAchieve=true;
		}
	}
	
	public void	OnClick() {
		if(didAchieve==false) {
			// Shows which achievement unlocks the cover.
			BBAchievementPopup.popupWithAchievement(achievementID);
			return;
		}
		
		if(forceBigTexture!=null) {
			GameObject bigImage = GameObject.Find("bigImage");
			BBBigImage theBigImage = bigImage.GetComponent<BBBigImage>();
			theBigImage.setFlagColor(backdropColor);
			theBigImage.showTexture(forceBigTexture,forceWidth,forceHeight);
			return;
		}
		
		GameObject fallbackBigImage = GameObject.Find("bigImage");
		BBBigImage fallbackTheBigImage = fallbackBigImage.GetComponent<BBBigImage>();
		fallbackTheBigImage.setFlagColor(backdropColor);
		fallbackTheBigImage.showTexture(forceBigTexture,forceWidth,forceHeight);
	}
}
