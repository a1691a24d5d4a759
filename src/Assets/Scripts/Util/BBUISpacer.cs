/*
 * Places the object horizontally across a span equal to screen width. The ratio works out as
 * Height / (Height / Width) = Width.
 */
using UnityEngine;

public class BBUISpacer : MonoBehaviour {
	
	float	pixelJitter;
	
	public	float	normalizedXPosition=0.5f;
	// Use this for initialization
	void Start () {
		float		targetWidth =BBGameScreen.Height();
		int spriteWidth = BBGameScreen.Height();
		int spriteHeight = BBGameScreen.Width();
		
		float spriteAspectRatio = (float)spriteWidth/(float)spriteHeight;
		float ySpriteSize = targetWidth/spriteAspectRatio;
		Vector3	localPosition = transform.localPosition;
		
		
		// Maps 0..1 onto -W/2..W/2: with width 1024 and normalizedXPosition 0.25, x is -512 + 256
		// = -256.
		localPosition.x = (-ySpriteSize/2)+normalizedXPosition*ySpriteSize;
		localPosition.x+= Random.Range(-pixelJitter/2,pixelJitter/2);
		
		
		
		
		transform.localPosition=localPosition;
	}
}
