/*
 * Reflows a BBMasterLayout when the screen width changes. orientationWillChange flags a width that
 * differs from the last finished pass, and moveToLerp rebuilds once the pass is past its halfway
 * point.
 */
using UnityEngine;

public class BBOrientationLayout : BBOrientationAnimation {
  public BBMasterLayout layout;
  private bool needsToChange = false;
  private float lastScreenWidth = 0f;
  
  override public void orientationWillChange() {
    if (lastScreenWidth != BBOrientationController.screenWidth) {
      needsToChange = true;
    }
  }
  
  override public void moveToLerp(float lerpValue) {
    // The flag is cleared after the rebuild, so it runs at most once per pass. The controller's
    // direct moveToLerp(1) call triggers it on that call.
    if (needsToChange == true && lerpValue > 0.5f) {
      layout.imageManager.clearCache();
      layout.updateFont();
      // Once the reflow completes, the callback resets the page flipper's camera to the current
      // index.
      layout.setSectionNeedsReflow(()=>{
        layout.pageFlipper.resetCameraToIndex();
        });
      needsToChange = false;
    }
  }
  
  override public void orientationDidChange() {
    needsToChange = false;
    lastScreenWidth = BBOrientationController.screenWidth;
  }
}
