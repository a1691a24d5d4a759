/*
 * Centres a page in the left or right half of a two-page spread. On each orientation pass it moves
 * the object horizontally and keeps its y and z.
 */
using UnityEngine;

public class BBOrientationDoublePagePositioner : BBOrientationAnimation
{
  public BBPageColumn column;
  private Vector3 startPos;
  private Vector3 endPos;
  
  public override void setupAnimation() {
    orientationWillChange();
    moveToLerp(1f);
  }
  public override void orientationWillChange() {
    startPos = transform.localPosition;
    endPos = startPos;
    // Example: screenWidth 1024 gives a half-width of 512, so left pages end at x = -256 and right
    // pages at x = 256.
    float width = BBOrientationController.screenWidth/2;
      if (column == BBPageColumn.LEFT_PAGE) {
        endPos.x = -width/2;
      } else {
        endPos.x = width/2;
      }
    
  }
  
  public override void moveToLerp(float lerpValue) {
    transform.localPosition = Vector3.Lerp(startPos,endPos,lerpValue);
  }
}
