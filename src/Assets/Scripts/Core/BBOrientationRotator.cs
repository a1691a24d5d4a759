/*
 * At the start of each pass, turns the object 90 degrees about z and lerps it back to zero. The
 * sign comes from the previous and current screen orientation.
 */
using UnityEngine;

public class BBOrientationRotator : BBOrientationAnimation {
    private Vector3 startRot;
    private Vector3 endRot;
    private ScreenOrientation lastOrientation = ScreenOrientation.Portrait;
    public override void orientationWillChange() {
      ScreenOrientation curOr = Screen.orientation;
      
      float zValue = 90;
      // These four transitions use -90 and every other case uses +90, including no change.
      // lastOrientation starts as Portrait, so a first pass to LandscapeRight uses -90.
      if ((lastOrientation == ScreenOrientation.LandscapeLeft && curOr == ScreenOrientation.Portrait) ||
      (lastOrientation == ScreenOrientation.Portrait && curOr == ScreenOrientation.LandscapeRight) ||
      (lastOrientation == ScreenOrientation.LandscapeRight && curOr == ScreenOrientation.PortraitUpsideDown) ||
      (lastOrientation == ScreenOrientation.PortraitUpsideDown && curOr == ScreenOrientation.LandscapeLeft)) {
        zValue = -90;
      } 
      
      startRot = new Vector3(0,0,zValue);
      endRot = Vector3.zero;
      // The start angle is applied immediately, so the object jumps to the turned pose before it
      // lerps back.
      transform.localEulerAngles = startRot;
      lastOrientation = curOr;
    }
    
    override public void moveToLerp(float lerpValue) {
      transform.localEulerAngles = Vector3.Lerp(startRot,endRot,lerpValue);
    }

}
