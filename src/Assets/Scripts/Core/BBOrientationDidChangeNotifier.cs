/*
 * Sends the configured message name to this GameObject when an orientation pass finishes; a
 * missing receiver is ignored.
 */
using UnityEngine;

public class BBOrientationDidChangeNotifier : BBOrientationAnimation {
  public string message = string.Empty;
  
  override public void orientationDidChange() {
    gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
  }

}
