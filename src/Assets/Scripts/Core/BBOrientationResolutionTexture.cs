/*
 * When an orientation pass finishes, sets this GameObject's UITexture to the low, standard or high
 * texture that matches the controller's resolutionMode. Without a UITexture it does nothing.
 */
using UnityEngine;

public class BBOrientationResolutionTexture : BBOrientationAnimation {
  public Texture lowRezTexture;
  public Texture standardRezTexture;
  public Texture highRezTexture;
  
  
  public override void orientationDidChange() {
    UITexture tex = GetComponent<UITexture>();
    if (tex == null) {
      return;
    }
    if (BBOrientationController.instance.resolutionMode == OrientationResolution.Low) {
      tex.mainTexture = lowRezTexture;
    } else if (BBOrientationController.instance.resolutionMode == OrientationResolution.Standard) {
      tex.mainTexture = standardRezTexture;
    } else if (BBOrientationController.instance.resolutionMode == OrientationResolution.High) {
      tex.mainTexture = highRezTexture;    
    }
  }
}
