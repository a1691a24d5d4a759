/*
 * Moves this object to the playhead's x position and keeps its y and z.
 */
using UnityEngine;

public class BBPageFlipCornerMover : MonoBehaviour
{
	Vector3 endPosition;

	public void setPlayheadPosition(float xPos)
	{
		endPosition = this.transform.localPosition;
		endPosition.x = xPos;
		this.transform.localPosition = endPosition;
	}
}
