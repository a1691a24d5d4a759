/*
 * Scales an object to the screen size when the orientation changes, interpolating from its current
 * scale. orientationWillChange sets start and end scales, and moveToLerp blends between them. The
 * base size comes from a MakePixelPerfect message, or from the scale saved at setup when forceSize
 * is on. Per-orientation flags then choose between stretching both axes to the screen, fitting
 * inside it, or matching one axis.
 */
using UnityEngine;

public class BBOrientationSizer : BBOrientationAnimation
{
	protected Vector3 startScale;
	protected Vector3 endScale;
	
	public bool portraitMatchHeight = true;
	public bool portraitMatchWidth = true;
	
	public bool landscapeMatchHeight = true;
	public bool landscapeMatchWidth = true;
	
	public bool fit;
	public bool preserveAspect = true;
	
	public bool forceSize;
	private Vector3 forcedScale;
	
	public override void setupAnimation(){
		
		if(forceSize){
			// Captured before orientationWillChange, which reads forcedScale as the end size.
			forcedScale = transform.localScale;
		}
		
		orientationWillChange();
		moveToLerp(1.0f);
	}
	
	public override void orientationWillChange(){
		startScale = transform.localScale;
		// A receiver may reset the scale here. The result becomes the base end size, while
		// startScale keeps the pre-message value for interpolation.
		gameObject.SendMessage("MakePixelPerfect", SendMessageOptions.DontRequireReceiver);
		endScale = transform.localScale;
		
		if(forceSize){
			endScale = forcedScale;
		}
		
		bool matchHeight = portraitMatchHeight;
		bool matchWidth = portraitMatchWidth;
		
		if(BBOrientationController.instance.isLandscape){
			matchWidth = landscapeMatchWidth;
			matchHeight = landscapeMatchHeight;
		}
		
		// Both flags stretch x and y to the screen size and ignore fit and preserveAspect.
		if(matchHeight && matchWidth){
			endScale.x = BBOrientationController.screenWidth;
			endScale.y = BBOrientationController.screenHeight;
		} else if(fit){
			fitHeight();
			if(endScale.x > BBOrientationController.screenWidth){
				fitWidth();
			}
		} else {
			if(matchHeight){
				fitHeight();
			}
			
			if(matchWidth){
				fitWidth();
			}
		}
	}
	
	/// <summary>
	/// ratio is taken before x changes, so with preserveAspect y follows the new width at the old
	/// proportions.
	/// </summary>
	public void fitWidth(){
		float ratio = endScale.y / endScale.x;
		endScale.x = BBOrientationController.screenWidth;
		if(preserveAspect){
			endScale.y = BBOrientationController.screenWidth * ratio;
		}
	}
	
	public void fitHeight(){
		float ratio = endScale.x / endScale.y;
		endScale.y = BBOrientationController.screenHeight;
		if(preserveAspect){
			endScale.x = BBOrientationController.screenHeight * ratio;
		}
	}
	
	public override void moveToLerp(float lerpValue){
		transform.localScale = Vector3.Lerp(startScale, endScale, lerpValue);
	}
	
}
