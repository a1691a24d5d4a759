/*
 * After an orientation change, broadcasts MarkAsChanged to this object and its children.
 */
using UnityEngine;

public class BBOrientationWidgetUpdater : BBOrientationMover
{
	public override void orientationDidChange(){
		gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
	}
}
