/*
 * Parks the object at parkingPosition during an orientation pass, then returns it to the position
 * recorded in setupAnimation.
 */
using UnityEngine;

public class BBOrientationHider : BBOrientationAnimation {
  private Vector3 startPosition;
  public Vector3 parkingPosition = new Vector3(1000f,1000f,1000f);
  
  
  public override void setupAnimation() {
    // Recorded once, so orientationDidChange restores the setup-time position.
    startPosition = transform.localPosition;
  }
  
  public override void orientationWillChange() {
    transform.localPosition = parkingPosition;
  }
  
  public override void orientationDidChange() {
    transform.localPosition = startPosition;
  }
}
