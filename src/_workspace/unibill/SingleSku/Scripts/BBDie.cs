/*
 * A single die: it tints both its normal and retro models, shows one of them by skin index, and
 * plays a collision sound when sound effects are on.
 */
using UnityEngine;

public class BBDie : MonoBehaviour
{
	public AudioClip sound1;
	public AudioClip sound2;
	public GameObject normalDiceObject;
	public GameObject retroDiceObject;

	public void setDieColor(Color aColor)
	{
		normalDiceObject.renderer.material.color = aColor;
		retroDiceObject.renderer.material.color = aColor;
	}
	private void activateDieForSkin(int skinNumber)
	{
		// Skin 0 shows the normal model; any other value shows the retro one.
		if(skinNumber == 0){
			normalDiceObject.SetActive(true);
			retroDiceObject.SetActive(false);
		}else{
			retroDiceObject.SetActive(true);
			normalDiceObject.SetActive(false);
		}
	}
	private void OnCollisionEnter(Collision collision)
	{
		if(PlayerPrefs.GetInt("BBSoundEffectsOn") == 0){
			return;
		}
		if(collision.relativeVelocity.magnitude > 1.0f){

			float sound = UnityEngine.Random.value;
            if (UnityEngine.Random.value > 0.5)
            {
				audio.clip = sound1;
			}else{
				audio.clip = sound2;
			}

			// Pitch falls between 0.75 and 1.0. For example, a draw of 0.6 gives 1 + (0.6 −
			// 1)·0.25 = 0.9.
			sound -= 1.0f;
			sound *= 0.25f;

			audio.pitch = 1.0f + sound;
			audio.Play();
		}
	}

}
