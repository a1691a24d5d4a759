/*
 * Fades the alpha of this line's child renderers in or out on layout notifications, with a
 * duration that grows with the line's height on screen. A request that arrives mid-fade only
 * updates shouldBeVisible. Each fade's completion starts the opposite fade if the wanted state
 * changed, so the last request wins without overlapping animations.
 */
using UnityEngine;

public class BBMultipassLineFader : MonoBehaviour
{
	private bool isFading;
	private bool shouldBeVisible;

	public float fadeTime = 0.2f;

	public virtual void setChildrenAlpha(float alpha)
	{
		setChildrenAlpha(this.transform, alpha);
	}

	/// <summary>
	/// Touches only direct children that have a renderer, setting the alpha of each one's material
	/// color.
	/// </summary>
	public virtual void setChildrenAlpha(Transform root, float alpha)
	{
		foreach (Transform transform in root)
		{
			if(transform.renderer == null)
				continue;
			
			Color materialColor = transform.renderer.material.color;
			materialColor.a  = alpha;
			transform.renderer.material.color = materialColor;
		}
	}

	void Start()
	{
		BBNotificationServer.instance.addObserver(this.gameObject, "BBLayoutLineShouldFadeIn");
		BBNotificationServer.instance.addObserver(this.gameObject, "BBLayoutLineShouldFadeOut");
		BBNotificationServer.instance.addObserver(this.gameObject, "BBLayoutLineShouldBeVisible");
	}

	private void stopListening()
	{
		BBNotificationServer.instance.removeObserver(this.gameObject, "BBLayoutLineShouldFadeIn");
		BBNotificationServer.instance.removeObserver(this.gameObject, "BBLayoutLineShouldFadeOut");
		BBNotificationServer.instance.removeObserver(this.gameObject, "BBLayoutLineShouldBeVisible");
	}

	public void BBLayoutLineShouldBeVisible()
	{
		setChildrenAlpha(1);
	}

	public void BBLayoutLineShouldFadeOut()
	{
		fadeOut();
	}

	public void BBLayoutLineShouldFadeIn()
	{
		fadeIn();
	}

	/// <summary>
	/// Example with screenHeight 800 and fadeTime 0.2: y -400 gives 0, y 0 gives 0.1 and y 400
	/// gives 0.2 seconds.
	/// </summary>
	public float myFadeTime()
	{
		float halfWay = BBOrientationController.screenHeight / 2;
		float normalized = Mathf.InverseLerp(-halfWay, halfWay, this.transform.localPosition.y);
		return fadeTime * normalized;
	}

	public void fadeIn()
	{
		shouldBeVisible = true;
		if(isFading)
			return;

		isFading = true;
		float fadeTime = this.myFadeTime();
		BBAnimationHelper.lerpMe(fadeTime, delegate(float lerpValue)
		{
			this.setChildrenAlpha(this.transform, lerpValue);
		}, delegate() {
			this.setChildrenAlpha(this.transform, 1);
			// Alpha is set to exactly 1 at the end; roundToPosition is sent to this object without
			// requiring a receiver.
			this.gameObject.SendMessage("roundToPosition", this.transform.localPosition, SendMessageOptions.DontRequireReceiver);
			isFading = false;
			if(!shouldBeVisible)
				fadeOut();
		});
	}

	public void fadeOut()
	{
		shouldBeVisible = false;
		if(isFading)
			return;
		
		isFading = true;
		float fadeTime = this.myFadeTime();		
		BBAnimationHelper.lerpMe(fadeTime, delegate(float lerpValue) {
			this.setChildrenAlpha(this.transform, 1 - lerpValue);
		}, delegate() {
			isFading = false;
			if(shouldBeVisible)
				fadeIn();
		});
	}
}
