/*
 * Stretches the object's x and y scale to the screen size on orientation change, keeping z.
 * setupAnimation jumps straight to the end scale.
 */
using UnityEngine;

public class BBOrientationStretcher : BBOrientationAnimation
{
	Vector3 startScale;
	Vector3 endScale;
		
	public override void setupAnimation(){
		orientationWillChange();
		moveToLerp(1.0f);
	}
	
	public override void orientationWillChange(){
		startScale = transform.localScale;
		endScale = transform.localScale;
	
		endScale.x = BBOrientationController.screenWidth;
		endScale.y = BBOrientationController.screenHeight;
	}

	public override void moveToLerp(float lerpValue){
		transform.localScale = Vector3.Lerp(startScale, endScale, lerpValue);
	}
}
