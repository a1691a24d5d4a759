/*
 * Extends BBOrientationSizer by also moving the object vertically after the base computes
 * endScale.
 */
using UnityEngine;

public class BBOrientationMainMenuBackdrop : BBOrientationSizer {
  public bool pegToTopOfScreen;
  private Vector3 endPosition;
  private Vector3 startPosition;

  public override void orientationWillChange() {
    base.orientationWillChange();
    
    // Example: screenHeight 1024 and endScale.y 900 leave 124, so endPosition.y becomes 62.
    float verticalSizeLeftOver =  BBOrientationController.screenHeight - endScale.y;
    
    startPosition = gameObject.transform.localPosition;
    endPosition = gameObject.transform.localPosition;
    endPosition.y = verticalSizeLeftOver/2;
    
  }
  
  public override void moveToLerp(float lerpValue) {
    base.moveToLerp(lerpValue);
    transform.localPosition = Vector3.Lerp(startPosition,endPosition,lerpValue);
  }
}
