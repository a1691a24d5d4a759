/*
 * Lets an image button stand in a text line as a layout item. Its width and height are the local
 * scale of the button's target sprite, so they reflect whatever size adjustSprite last applied.
 * adjustVerticalPlacement can also raise the button so it sits centred on the text line.
 */
using UnityEngine;

public class BBLayoutImage : BBLayoutItem {

	private UISprite mySprite;
	private UIImageButton theButton;
	public float imageScale = 0.5f;

	public void Start() {
		isWord = false;
	}
	
	public void adjustSprite(string normalSpriteKey, string downSpriteKey) {
		// MakePixelPerfect sets the scale to the sprite's native pixel size, and multiplying by
		// imageScale shrinks it. For example, a 64x64 sprite at 0.5 ends up 32x32.
		UIImageButton button = GetComponent<UIImageButton>();
		button.hoverSprite = normalSpriteKey;
		button.normalSprite = normalSpriteKey;
		button.pressedSprite = downSpriteKey;
		button.target.spriteName = button.normalSprite;
		button.target.MakePixelPerfect();
		button.target.gameObject.transform.localScale = button.target.gameObject.transform.localScale * imageScale;
		
		// match the collider to the scaled sprite so that it's clickable
		Vector3 boxSize = button.target.gameObject.transform.localScale;
		
		button.GetComponent<BoxCollider>().size = boxSize;
		// The collider centre is half its size, moved right and down. For example, size (32,32,1)
		// gives centre (16,-16,0.5).
		boxSize = boxSize/2f;
		boxSize.y = boxSize.y * -1f;
		button.GetComponent<BoxCollider>().center = boxSize;
	}
	
	public override void adjustVerticalPlacement() {
		if (BBConfigManager.instance.boolForKey("page layout buttons auto adjust vertical placement")) {
			float lineHeight = BBLinePool.instance.lineHeight;
			float buttonSize = pixelHeight();
			
			
			// Raises the button by half of the amount it is taller than the line. For example, a
			// 40-tall button on a 30-tall line moves up 5.
			float offsetFromCenter = (buttonSize - lineHeight)/2f;
			
			Vector3 lp = gameObject.transform.localPosition;
			lp.y += offsetFromCenter;
			
			gameObject.transform.localPosition = lp;
		}
	}
	
	/// <summary>
	/// Looks up and caches the button and its target sprite on the first call.
	/// </summary>
	public float pixelWidth() {
		if (theButton == null) {
			theButton = GetComponent<UIImageButton>();
		}
		
		if (mySprite == null) {
			mySprite = theButton.target;
		}
		
		return mySprite.gameObject.transform.localScale.x;
	}
	
	public float pixelHeight() {
		if (theButton == null) {
			theButton = GetComponent<UIImageButton>();
		}
		
		if (mySprite == null) {
			mySprite = theButton.target;
		}
		
		return mySprite.gameObject.transform.localScale.y;
	}
	
	public override float wordWidth () {
		return pixelWidth();
	}
	
	public override float relativeWordWidth () {
		return pixelWidth();
	}
}
