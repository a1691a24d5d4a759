/*
 * Returns dragged content to its local origin on each orientation pass, lerping from wherever it
 * sits.
 */
using UnityEngine;

public class BBOrientationDragContents : BBOrientationAnimation {
    protected Vector3 startPos;
    protected Vector3 endPos;

    public override void orientationWillChange() {
      startPos = transform.localPosition;
      endPos = Vector3.zero;
    }

    public override void moveToLerp(float lerpValue) {
      transform.localPosition = Vector3.Lerp(startPos,endPos,lerpValue);
    }

    /// <summary>
    /// Snapping to the end here means the content always finishes at zero.
    /// </summary>
    public override void orientationDidChange() {
      moveToLerp(1f);
    }
}
