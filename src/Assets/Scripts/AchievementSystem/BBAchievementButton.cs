/*
 * A button that shows one achievement, chosen by its game ID string. Start and updateDisplay both
 * make the sprite pixel perfect and then multiply its scale by the controller's
 * achievementSpriteScaleFactor. updateDisplay sets the label to the achievement's short name and,
 * once the achievement is gained, shows the achievement's thumbnail. A click opens the achievement
 * popup and posts "BBPlayBoxCheck", which BBSoundFX plays as a button click.
 */
using System;

using UnityEngine;

public class BBAchievementButton : MonoBehaviour {
	public UISprite mySprite;
	public string achievementID = string.Empty;
	public UILabel myLabel;
	public bool turnOffTextWhenAchieved = true;
	
	public BBAchievementButton() {
	}
	
	void Start() {
		this.mySprite.MakePixelPerfect();
		this.mySprite.gameObject.transform.localScale = this.mySprite.gameObject.transform.localScale * BBAchievementController.instance.achievementSpriteScaleFactor;
	}
	
	void OnDrawGizmos() {
	}
	
	public void updateDisplay() {
		// An empty ID marks an empty slot, so the sprite is hidden and the label is blanked.
		if(achievementID.Length < 1) {
			this.mySprite.gameObject.SetActive(false);
			if(myLabel != null)
				myLabel.text = string.Empty;
			return;
		}
		
		BBAchievement achievement = BBAchievementController.instance.achievementWithGameID(achievementID);
		
		if(achievement == null) {
			Debug.Log("CANNOT FIND ACHIEVEMENT: " + achievementID);
			return;
		}
		
		if(myLabel != null)
			myLabel.text = achievement.shortName();
		
		if(BBAchievementController.instance.hasGainedAchievement(this.achievementID)) {
			this.mySprite.gameObject.SetActive(true);
			// Sprite names carry no file extension, so a thumbnail "badge.png" becomes the sprite
			// name "badge".
			this.mySprite.spriteName = achievement.wallImage.Replace(".png", string.Empty);
			// The new sprite can have a different native size, so the pixel-perfect reset and the
			// scale factor from Start are applied again.
			this.mySprite.MakePixelPerfect();
			this.mySprite.gameObject.transform.localScale = this.mySprite.gameObject.transform.localScale * BBAchievementController.instance.achievementSpriteScaleFactor;
			if(turnOffTextWhenAchieved && myLabel != null) {
				myLabel.gameObject.SetActive(false);
			}
		}
	}
	
	public void OnClick() {
		BBAchievementPopup.popupWithAchievement(this.achievementID);
		BBNotificationServer.instance.postNotification("BBPlayBoxCheck");
	}
	
	public void scaleSprite(float scaleFactor) {
		this.mySprite.MakePixelPerfect();
		this.mySprite.gameObject.transform.localScale = this.mySprite.gameObject.transform.localScale * scaleFactor;
		// The collider is sized to the sprite's new scale so the click area follows the sprite;
		// without a BoxCollider only the sprite is scaled.
		BoxCollider collider = this.gameObject.GetComponent<BoxCollider>();
		if(collider == null)
			return;
		collider.size = this.mySprite.gameObject.transform.localScale;
	}
}
