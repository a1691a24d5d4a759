/*
 * Scales an object so the normalWidth x normalHeight design area fits inside the screen without
 * cropping, with equal x and y factors and z unchanged.
 */
using UnityEngine;

public class BBOrientationFitScreenRelative : BBOrientationAnimation {

  public float normalWidth = 768f;
  public float normalHeight = 1024f;
  protected Vector3 endScale;
  protected Vector3 startScale;

  override public void orientationWillChange() {
    startScale = transform.localScale;
    // Example: 768x1024 on a 1024x768 screen fits at 576x768, giving an endScale of 0.75 in x and
    // y.
    Rect newSize = BBOrientationController.fitToScreen(new Rect(0f, 0f, normalWidth, normalHeight));
    endScale = new Vector3(newSize.width/normalWidth,
                           newSize.height/normalHeight,
                           startScale.z);
  }

  override public void moveToLerp(float lerpValue) {
    transform.localScale = Vector3.Lerp(startScale,endScale,lerpValue);
  }
}
