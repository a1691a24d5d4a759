/*
 * Reveals or hides a panel by animating its clip range between its starting value and openRange
 * over 0.4 seconds. Clicks are ignored while an animation runs. Opening activates the listed
 * objects before the animation, and closing deactivates them as it starts. isShowing changes only
 * when the animation finishes.
 */
using UnityEngine;

public class BBShowDebugAction : MonoBehaviour {

	Vector4 startRange;
	public Vector4 openRange;
	public GameObject[] objectsToActivate; // can and should be irrelevant
	public UIPanel clippingPanel;
	bool isShowing = false;
	bool isAnimating = false;

	void Start()
	{
		// The clip range set in the scene serves as the closed state.
		startRange = clippingPanel.clipRange;

		foreach(GameObject go in objectsToActivate)
		{
			go.SetActive(false);
		}
	}

	void OnClick()
	{
		if(isAnimating) { return; }
		
		if(isShowing)
		{
			close();
		}
		else
		{
			open();
		}
	}

	public void close()
	{
		isAnimating = true;

		BBAnimationHelper.lerpMe(this, 0.4f, (float lerpValue) =>
		                                      {
			clippingPanel.clipRange = Vector4.Lerp(openRange, startRange, lerpValue);
		}, 
		                                      () => {
			isAnimating = false;
			isShowing = false;
		});

		foreach(GameObject go in objectsToActivate)
		{
			go.SetActive(false);
		}
	}

	public void open()
	{
		foreach(GameObject go in objectsToActivate)
		{
			go.SetActive(true);
		}

		isAnimating = true;

		BBAnimationHelper.lerpMe(this, 0.4f, (float lerpValue) =>
		                                      {
			clippingPanel.clipRange = Vector4.Lerp(startRange, openRange, lerpValue);
		}, 
		                                      () => {
			isAnimating = false;
			isShowing = true;
		});
	}

}
