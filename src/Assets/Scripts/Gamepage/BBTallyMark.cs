using UnityEngine;

/// <summary>
/// Shows a tally sprite named mark plus the given number, set by message from the controller.
/// </summary>
public class BBTallyMark : MonoBehaviour 
{
	UISprite mySprite;
	public int value = 3;
	public float scaleFactor = 0.5f;

	void setMarkValue(int markNumber)
	{
		if(mySprite == null)
		{
			mySprite = GetComponent<UISprite>();
		}
		mySprite.spriteName = "mark" + markNumber;
		mySprite.MakePixelPerfect();
		// Because the scale is applied after MakePixelPerfect, scaleFactor multiplies the sprite's
		// pixel size.
		transform.localScale = transform.localScale * scaleFactor;
	}
}
