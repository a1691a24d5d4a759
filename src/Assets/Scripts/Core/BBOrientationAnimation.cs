using UnityEngine;

// base of the objects that move, scale or hide themselves on each orientation pass
public class BBOrientationAnimation : MonoBehaviour
{
	void Start()
	{
		setupAnimation();
		BBOrientationController.registerMover(this);
	}

	void OnDestroy()
	{
		BBOrientationController.deregisterMover(this);
	}

	public virtual void setupAnimation() {}
	public virtual void orientationWillChange() {}
	public virtual void moveToLerp(float lerp) {}
	public virtual void orientationDidChange() {}
}
