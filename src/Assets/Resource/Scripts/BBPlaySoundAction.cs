/*
 * Plays clip on click, or posts soundNotification when no clip is set.
 */
using UnityEngine;

public class BBPlaySoundAction : MonoBehaviour 
{
	public AudioClip clip;
	public string soundNotification = "BBPlayBoxCheck";
	
	void OnClick()
	{
		if (clip == null)
		{
			BBNotificationServer.instance.postNotification(soundNotification);
			return;
		}
		
		GameObject soundFX = GameObject.Find("SoundFX");
		if (soundFX != null)
		{
			soundFX.SendMessage("playClip",clip,SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
}
