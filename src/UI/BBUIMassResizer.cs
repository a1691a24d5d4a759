/*
 * An editor tool: ticking makePixelPerfectNow makes the UIWidget here pixel-perfect on the next
 * gizmo draw, then multiplies its scale by scaleFactor (halving it by default), and the flag
 * resets itself.
 */
using UnityEngine;

public class BBUIMassResizer : MonoBehaviour {
	
	public bool makePixelPerfectNow = false;
	public float scaleFactor = 0.5f;
	
    void OnDrawGizmos() {
        if(makePixelPerfectNow)
		{
			makePixelPerfectNow = false;
			var widget = GetComponent<UIWidget>();
            if(widget == null) {
				return;
            }
			widget.MakePixelPerfect();
			widget.transform.localScale = widget.transform.localScale * scaleFactor;
		}
    }
}
