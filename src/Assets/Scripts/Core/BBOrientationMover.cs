/*
 * Moves an object to one of four preset local positions chosen from the controller's flags:
 * landscape, wide landscape, tablet portrait or non-tablet portrait.
 */
using UnityEngine;

public class BBOrientationMover : BBOrientationAnimation {
    public Vector3 portraitPosition;
    public Vector3 landscapePosition;
    protected Vector3 startPos;
    protected Vector3 endPos;
    public Vector3 nonTabletPortraitPosition = Vector3.zero;
    public Vector3 wideLandscapePosition = Vector3.zero;

    /// <summary>
    /// Snaps to the target at once instead of waiting for the first orientation pass.
    /// </summary>
    public override void setupAnimation() {
      orientationWillChange();
      moveToLerp(1f);
    }
    public override void orientationWillChange() {
      startPos = transform.localPosition;
      // Wide overrides the landscape preset. In portrait, isTablet chooses between
      // portraitPosition and nonTabletPortraitPosition, which defaults to zero.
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
    }
    
    public override void moveToLerp(float lerpValue) {
      transform.localPosition = Vector3.Lerp(startPos,endPos,lerpValue);
    }
}
