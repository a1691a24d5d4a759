/*
 * Mutes this object's AudioSource while the sound-effects pref is off and restores its Start
 * volume when it is on, checking again on each settings notification.
 */
using UnityEngine;

public class BBSoundEffect : MonoBehaviour {
	float startVolume;
	
	public BBSoundEffect() {
	}
	
	void Start() {
		this.startVolume = this.audio.volume;
		BBNotificationServer.instance.addObserver(this.gameObject, "BBSoundSettingsChanged");
		BBSoundSettingsChanged();
    }
	
	void BBSoundSettingsChanged() {
		if(PlayerPrefs.GetInt("BBSoundEffectsOn", 0) == 0) {
			this.audio.volume = 0.0f;
		} else {
			this.audio.volume = this.startVolume;
		}
	}
}
