/*
 * Base for effects driven by an interpolation value; clipLerp does nothing unless overridden.
 */
using UnityEngine;

public class BBClipEffect : MonoBehaviour
{
	public	virtual void	clipLerp(float lerpValue) {
	}
}
