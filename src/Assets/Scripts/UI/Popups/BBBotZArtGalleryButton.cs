/*
 * One art-gallery thumbnail tied to an achievement. Once the achievement is gained it shows the
 * wall image as a sprite and, on click, opens the full image in the scene's bigImage viewer.
 * isColor picks color or plain variants by removing "_col" from names, and the editor toggle
 * shiftNow nudges the button sideways.
 */
using UnityEngine;

public class BBBotZArtGalleryButton : MonoBehaviour {
	
	public	string imageName;
	public bool shiftNow;
	
	public	UISprite 	mySprite;
	public	UILabel		label;
	
	public string 	achievementID=string.Empty;
	public bool 	isColor=true;
	
	public	float	imageWidth=768f;
	public	float	imageHeight=1024f;
	
	
	
	void OnDrawGizmos() {
		// Lets a value set in the inspector trigger a shift in the editor; it resets itself so it
		// runs once.
		if(shiftNow==false) return;
		shiftNow=false;
		shiftOver(2);
	}
	public	void	shiftOver(int amount) {
		Vector3 shiftedPosition=transform.localPosition;
		// Objects whose name contains "retro" move left and all others move right.
		if(name.Contains("retro")) {
			shiftedPosition.x-=amount;
		} else {
			shiftedPosition.x+=amount;
		}
		transform.localPosition=shiftedPosition;
	}

	
	public void updateDisplay() {
		// With no id, the sprite is hidden and nothing else is shown.
		if(achievementID.Length<1) { 
			mySprite.gameObject.SetActive(false);
			return;
		}
		BBAchievement theAchievement=BBAchievementController.instance.achievementWithGameID(achievementID);
		if(theAchievement==null) {
			Debug.Log("CANNOT FIND ACHIEVEMENT FOR ID "+achievementID);
			return;
		}
		if(isColor && label!=null) {
			// Shows the description up to its first colon: "Title: detail" gives "Title".
			label.text=theAchievement.description.Split(":"[0])[0];
		}
		if(BBAchievementController.instance.hasGainedAchievement(achievementID)==true) {
			mySprite.gameObject.SetActive(true);
			if(theAchievement.wallImage==null)  {
				Debug.Log("ACHEIVEMENT HAS NO WALL IMAGE: "+achievementID);
				return;
			}
			// Removing "_thumb.png" turns the thumbnail file name into the sprite name.
			string	spriteName=theAchievement.wallImage.Replace("_thumb.png",string.Empty);
			imageName=theAchievement.imageRequired;
			if(isColor==false) {
				spriteName=spriteName.Replace("_col",string.Empty);
				imageName=imageName.Replace("_col",string.Empty);
			}
			// MakePixelPerfect resets the scale, so the earlier scale is put back afterwards.
			Vector3	previousScale=mySprite.gameObject.transform.localScale;
			mySprite.spriteName=spriteName;
			mySprite.MakePixelPerfect();
			mySprite.gameObject.transform.localScale=previousScale;
		}
	}
	
	
	public void	OnClick() {
		// imageName is set only once updateDisplay has found the achievement gained, so clicks do
		// nothing before then.
		if(imageName==null || imageName.Length<1) {
			return;
		}
		GameObject bigImage = GameObject.Find("bigImage");
		if(isColor==true) {
			// Color thumbnails get a black flag color and plain ones white.
			bigImage.SendMessage("setFlagColor",Color.black,SendMessageOptions.DontRequireReceiver);
		} else {
			bigImage.SendMessage("setFlagColor",Color.white,SendMessageOptions.DontRequireReceiver);
		}
		BBBigImage theBigImage = bigImage.GetComponent<BBBigImage>();
		theBigImage.defaultImageWidth=imageWidth;
		theBigImage.defaultImageHeight=imageHeight;
		bigImage.SendMessage("showImageWithName",imageName,SendMessageOptions.DontRequireReceiver);
		BBNotificationServer.instance.postNotification("BBPlayBoxCheck");
	}
	
	public void scaleSprite(float scaleFactor) {
		mySprite.MakePixelPerfect();
		// Pixel-perfect size times scaleFactor; the box collider, if any, takes the same size.
		mySprite.gameObject.transform.localScale=mySprite.gameObject.transform.localScale* scaleFactor;
		BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
		if(boxCollider==null) return;
		boxCollider.size=mySprite.gameObject.transform.localScale;
	}
}
