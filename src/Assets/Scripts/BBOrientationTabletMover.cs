/*
 * Moves the object on orientation changes only on tablets. Elsewhere both overrides return without
 * touching localPosition.
 */
using UnityEngine;

public class BBOrientationTabletMover : BBOrientationMover
{
	public override void orientationWillChange(){
		if(!BBOrientationController.instance.isTablet){
			return;
		}
		base.orientationWillChange();
	}
	
	public override void moveToLerp(float lerpValue){
		if(!BBOrientationController.instance.isTablet){
			return;
		}
		transform.localPosition = Vector3.Lerp(startPos, endPos, lerpValue);
	}
}
