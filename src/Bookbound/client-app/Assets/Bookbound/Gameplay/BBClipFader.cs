/*
 * Fades the attached UIWidget's alpha. Start applies startAlpha, and a trigger waits startDelay
 * seconds, then interpolates from startAlpha to endAlpha over fadeTime.
 */
using UnityEngine;

public class BBClipFader : BBClipEvent {
	public float	startDelay;
	public	float	startAlpha;
	public float	endAlpha;
	public	float	fadeTime = 10;
	
	public void Start() {		
		UIWidget widget = GetComponent<UIWidget>();
		Color currentColor = widget.color;

		currentColor.a = startAlpha;
		widget.color = currentColor;
	}

	public override void OnClipTrigger() {		
		// Invoked by method name, so renaming doFade stops the fade without a compile error.
		Invoke("doFade", startDelay);
	}

	public void doFade() {		
		
		UIWidget widget = GetComponent<UIWidget>();
		Color currentColor = widget.color;

		currentColor.a = startAlpha;
		widget.color = currentColor;

		BBAnimationHelper.lerpMe(this, fadeTime, (lerpValue) => {
			currentColor.a = Mathf.Lerp(startAlpha, endAlpha, lerpValue);
			widget.color = currentColor;
		});
	}
}
