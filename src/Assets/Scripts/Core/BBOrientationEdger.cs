/*
 * Pins an object to a screen edge or corner. On each pass it targets an offset from the parent's
 * origin of half the screen width and/or height, keeping z, and setupAnimation applies it at once.
 */
using UnityEngine;

public class BBOrientationEdger : BBOrientationAnimation {
  public BBFrameEdge edge;
  protected Vector3 startPos;
  protected Vector3 endPos;
  
  public override void setupAnimation() {
    orientationWillChange();
    moveToLerp(1f);
  }
  
  public override void orientationWillChange() {
    startPos = transform.localPosition;
    endPos = Vector3.zero;
    endPos.z = transform.localPosition.z;
    float halfScreenWidth = BBOrientationController.screenWidth/2;
    float halfScreenHeight = BBOrientationController.screenHeight/2;
    // North and south shift y, east and west shift x, and corners pass two tests. Example: on a
    // 1024x768 screen, NORTH_EAST gives (512, 384, z) and EAST alone gives (512, 0, z).
    if (edge == BBFrameEdge.NORTH_CENTER ||
    edge == BBFrameEdge.NORTH_EAST ||
    edge == BBFrameEdge.NORTH_WEST) {
      endPos.y += halfScreenHeight;
    }
    if (edge == BBFrameEdge.SOUTH_CENTER ||
    edge == BBFrameEdge.SOUTH_EAST ||
    edge == BBFrameEdge.SOUTH_WEST) {
      endPos.y -= halfScreenHeight;
    }
    if (edge == BBFrameEdge.EAST ||
    edge == BBFrameEdge.NORTH_EAST ||
    edge == BBFrameEdge.SOUTH_EAST) {
      endPos.x += halfScreenWidth;
    }
    if (edge == BBFrameEdge.WEST ||
    edge == BBFrameEdge.NORTH_WEST ||
    edge == BBFrameEdge.SOUTH_WEST) {
      endPos.x -= halfScreenWidth;
    }
  }

  public override void moveToLerp(float lerpValue) {
    transform.localPosition = Vector3.Lerp(startPos,endPos,lerpValue);
  }
}
