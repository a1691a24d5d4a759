/*
 * One frame after Start, sets this object's local y to the negative of the camera's
 * orthographicSize plus positionOffset; a size of 384 with the default offset of 50 gives -334.
 */
using UnityEngine;

public class BBUILableBottomEdgeOfScreen : MonoBehaviour
{
	public Camera renderingCamera;
	
	public float positionOffset = 50;
	
	void Start()
	{
		BBAnimationHelper.playOnNextFrame(this, ()=>{
			var ySize = renderingCamera.orthographicSize;
            var localPos = transform.localPosition;
			localPos.y = ySize * -1f;
            localPos.y += positionOffset;
			transform.localPosition = localPos;
		});
	}
}
