/*
 * Half a second after an orientation pass ends, broadcasts placeRemoteCollider to this object and
 * its children, ignoring those without a receiver.
 */
using UnityEngine;

public class BBOrientationPageNotifier : BBOrientationAnimation {
  
  public override void orientationDidChange() {
    Invoke("notify", 0.5f);
  }
  public void notify() {
    BroadcastMessage("placeRemoteCollider", SendMessageOptions.DontRequireReceiver);
  }
}
