/*
 * Stretches an object non-uniformly so content authored for one orientation fills the other. The
 * target depends on isLandscape and on whether the content's native form is portrait, and z is
 * always set to 1.
 */
using UnityEngine;

public class BBOrientationRotationStretcher : BBOrientationAnimation {
    public bool nativeInPortrait = true;
    public float nativeLandscapeAspect = 1.3333f;
    protected Vector3 endScale;
    protected Vector3 startScale;

    override public void orientationWillChange() {
      startScale = transform.localScale;
      if (BBOrientationController.instance.isLandscape) {
        if (nativeInPortrait == true) {
          // Portrait-native content in landscape swaps the aspect. Example: 1024x768 gives (0.75,
          // 1.333, 1).
          endScale = new Vector3(BBOrientationController.screenHeight/BBOrientationController.screenWidth,
                                 BBOrientationController.screenWidth/BBOrientationController.screenHeight,
                                 1f);
        } else {
          // Landscape-native content stretches only x, by the screen aspect over
          // nativeLandscapeAspect. Example: 1136x640 is 1.775, giving x of about 1.331.
          float aspect = BBOrientationController.screenWidth/BBOrientationController.screenHeight;
          endScale = Vector3.one;
          endScale.x = aspect/nativeLandscapeAspect;
        }
      } else {
        // In portrait, portrait-native content returns to unit scale, while landscape-native
        // content gets the inverse swap.
        if (nativeInPortrait == true) {
          endScale = Vector3.one;
        } else {
          endScale = new Vector3(BBOrientationController.screenWidth/BBOrientationController.screenHeight,
                                 BBOrientationController.screenHeight/BBOrientationController.screenWidth,
                                 1f);
        }
      }
    }

    override public void moveToLerp(float lerpValue) {
      transform.localScale = Vector3.Lerp(startScale,endScale,lerpValue);
    }
}
