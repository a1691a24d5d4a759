/*
 * Fades this object's AudioSource over fadeTime with a coroutine that steps every 0.05 seconds.
 * fadeIn restarts playback near silence and ramps up to playVolume, while fadeOut ramps to zero
 * and then stops the source. Both cancel any running fade, so the latest call wins.
 */
using UnityEngine;
using System.Collections;

public class BBSoundFader : MonoBehaviour {
	public float fadeTime = 0.75f;
	public float playVolume = 0.65f;

	public void fadeIn() {
		StopAllCoroutines();
		this.audio.volume = 0.001f;
		this.audio.Play();
		StartCoroutine(crossfade(playVolume));
	}

	public void fadeOut() {
		StopAllCoroutines();
		StartCoroutine(crossfade(0.0f));
	}

	IEnumerator crossfade(float finalVolume) {
		float fStartTime = Time.time;
		float fLerpLength = this.fadeTime;
		float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		float startVolume = this.audio.volume;
		
		// Mathf.Lerp clamps at the target, so the last step lands on finalVolume; a 0.75-second
		// fade takes about 15 steps.
		while(fCurrLerp <= 1f) {
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			this.audio.volume = Mathf.Lerp(startVolume, finalVolume, fCurrLerp);
			yield return new WaitForSeconds(0.05f);
		}
		
		if(finalVolume == 0.0f) {
			this.audio.Stop();
		}
	}
}
