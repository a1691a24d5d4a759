/*
 * Lerps local scale toward portraitScale or landscapeScale, chosen by the controller's isLandscape
 * flag; both default to one.
 */
using UnityEngine;

public class BBOrientationScaler : BBOrientationAnimation {
    protected Vector3 endScale;
    protected Vector3 startScale;
    public Vector3 portraitScale = Vector3.one;
    public Vector3 landscapeScale = Vector3.one;
    
    override public void orientationWillChange() {
      startScale = transform.localScale;
      if (BBOrientationController.instance.isLandscape) {
        endScale = landscapeScale;
      } else {
        endScale = portraitScale;
      }
    }

    override public void moveToLerp(float lerpValue) {
      transform.localScale = Vector3.Lerp(startScale,endScale,lerpValue);
    }
}
