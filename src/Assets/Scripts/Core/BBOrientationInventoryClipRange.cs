/*
 * Adjusts a UIPanel's clip height on each orientation pass by lerping only the w component of
 * clipRange.
 */
using UnityEngine;

public class BBOrientationInventoryClipRange : BBOrientationAnimation {
    
  public UIPanel targetPanel;
  private Vector4 startRange;
  private Vector4 endRange;
  public bool normalizedToScreen;
  public float heightAdjustFactor = 1.1f;
  
  public override void setupAnimation() {
    if (targetPanel == null) {
      // Uses the UIPanel on this GameObject when none is assigned.
      targetPanel = GetComponent<UIPanel>();
    }
  }
  
  public override void orientationWillChange() {
    startRange = targetPanel.clipRange;
    endRange = startRange;
    // Example: screenHeight 1024, heightAdjustFactor 1.1 and aspectScale 2 give w = 563.2.
    endRange.w = BBOrientationController.screenHeight*heightAdjustFactor/BBOrientationController.instance.aspectScale;
  }
  
  public override void moveToLerp(float lerpValue) {
    targetPanel.clipRange = Vector4.Lerp(startRange,endRange,lerpValue);
  }
  
}
