/*
 * Chooses one of four presets like a fixed mover, but treats the preset's x and y as fractions of
 * the screen size; z stays absolute.
 */
using UnityEngine;

public class BBOrientationPercentMover : BBOrientationAnimation {
    public Vector3 portraitPosition = Vector3.zero;
    public Vector3 landscapePosition = Vector3.zero;
    public Vector3 nonTabletPortraitPosition = Vector3.zero;
    public Vector3 wideLandscapePosition = Vector3.zero;
    protected Vector3 startPos;
    protected Vector3 endPos;

    public override void setupAnimation() {
      orientationWillChange();
      moveToLerp(1f);
    }
    public override void orientationWillChange() {
      startPos = transform.localPosition;
      // Selection order: wide landscape, then landscape, then tablet portrait, then non-tablet
      // portrait.
      if (BBOrientationController.instance.isLandscape) {
        endPos = landscapePosition;
        if (BBOrientationController.instance.isWide) {
          endPos = wideLandscapePosition;
        }
      } else {
        if (BBOrientationController.instance.isTablet) {
          endPos = portraitPosition;
        } else {
          endPos = nonTabletPortraitPosition;
        }
      }
      // Example: a landscape preset of (0.25, -0.5, 0) on a 1024x768 screen gives (256, -384, 0).
      endPos.x = endPos.x*BBOrientationController.screenWidth;
      endPos.y = endPos.y*BBOrientationController.screenHeight;
    }
    
    public override void moveToLerp(float lerpValue) {
      transform.localPosition = Vector3.Lerp(startPos,endPos,lerpValue);
    }
}
