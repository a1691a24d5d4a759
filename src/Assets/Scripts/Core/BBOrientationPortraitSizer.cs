/*
 * Sets a uniform scale when an orientation pass finishes: either relative to a 768x1024 reference
 * screen, or so the tallest descendant matches the screen height.
 */
using UnityEngine;

public class BBOrientationPortraitSizer : BBOrientationAnimation {
  
  public bool scaleRelativeToiPad;
  
  override public void orientationDidChange() {
    float scale = 1f;
    if (scaleRelativeToiPad == true) {
      // Portrait divides the height by 1024, landscape divides the width by 768. Example: a
      // 2048x1536 landscape screen gives 2048/768 = 2.667.
      if (BBOrientationController.screenHeight > BBOrientationController.screenWidth) {
        scale = BBOrientationController.screenHeight/1024f;
        transform.localScale = Vector3.one*scale;
      } else {
        scale = BBOrientationController.screenWidth/768f;
        transform.localScale = Vector3.one*scale;
      }
  
    } else {
      float maxHeight = largestHeightOfChild(transform);
      // Example: a tallest leaf y scale of 512 on a 1024-high screen gives a scale of 2.
      scale = BBOrientationController.screenHeight/maxHeight;
      
      if (Screen.height > maxHeight) {
        transform.localScale = Vector3.one*scale;
      } else {
        transform.localScale = Vector3.one*scale;
      }
    }
  }
  /// <summary>
  /// Recursive: a leaf returns its own localScale.y, and a parent returns the largest leaf value
  /// below it. Parents' own scales are neither counted nor multiplied in.
  /// </summary>
  public float largestHeightOfChild(Transform parent) {
    if (parent.childCount == 0) {
      return parent.localScale.y;
    }
    float tallest = 0f;
    float childHeight = 0f;
    foreach (Transform child in parent) {
      
      childHeight = largestHeightOfChild(child);
      if (childHeight > tallest) {
        tallest = childHeight;
      }
    }
    return tallest;
  }
}
