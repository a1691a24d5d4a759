/*
 * A sound hub that persists across scenes. It registers with the notification server for names
 * that match its public methods, so each posted name calls the method of the same name. Effects
 * play on the first idle AudioSource in the pool. Music runs through two faders, background and
 * combat, which crossfade, and the faders remember whether they were playing when the app pauses.
 */
using System;

using UnityEngine;

public class BBSoundFX : MonoBehaviour {
	public AudioClip buttonClick;
	public AudioClip pageFlip;
	public AudioClip theEnd;
	public AudioClip trade;
	public AudioClip fight;
	public AudioClip roll;
	public AudioClip combatHit;
	public AudioClip backgroundMusic;
	public AudioClip battleMusic;
	public BBSoundFader musicSourceBackground;
	public BBSoundFader musicSourceCombat;
	/// <summary>
	/// Recorded when the app pauses, so that on resume only the music that was playing fades back
	/// in.
	/// </summary>
	public bool musicSourceCombatIsPlayingAfterSleep;
	public bool musicSourceBackgroundIsPlayingAfterSleep;
	/// <summary>
	/// Pool of sources for effects; how many there are limits how many effects can overlap.
	/// </summary>
	public AudioSource[] sources;
	
	public bool effectsOn = true;
	public bool musicOn = true;

	private void Start() {	
		loadFromConfig();
 		// Keeps this object, and so its music, alive across scene loads.
 		DontDestroyOnLoad(this.gameObject);
		BBSoundSettingsChanged();
		setupObservers();
    }

	private void OnApplicationPause(bool pauseStatus) {
		handleSleep(pauseStatus);
	}
	
	private void handleSleep(bool didGoToSleep) {
		if(didGoToSleep) {
			// going to sleep, store what audio clips were playing before we pause/stop
			Debug.Log("go to sleep.");
			this.musicSourceCombatIsPlayingAfterSleep = musicSourceCombat.audio.isPlaying;
			this.musicSourceBackgroundIsPlayingAfterSleep = musicSourceBackground.audio.isPlaying;
			
			musicSourceBackground.fadeOut();
			musicSourceCombat.fadeOut();
		} else {
			Debug.Log("wake from sleep.");
			if(musicSourceCombatIsPlayingAfterSleep)
				musicSourceCombat.fadeIn();
			if(musicSourceBackgroundIsPlayingAfterSleep)
				musicSourceBackground.fadeIn();
		}
	}
	
	
	void loadFromConfig() {
		// Only empty sources are filled, so clips assigned in the scene are kept.
		if(musicSourceBackground.audio.clip == null)
			musicSourceBackground.audio.clip = backgroundMusic;
		if(musicSourceCombat.audio.clip == null)
			musicSourceCombat.audio.clip = battleMusic;
	}
	
	private void setupObservers() {
		// Without a server nothing is registered; each level load tries again.
		if(BBNotificationServer.instance == null)
			return;
		BBNotificationServer.instance.addObserver(gameObject, "BBCrossfadeToNothing");
		BBNotificationServer.instance.addObserver(gameObject, "BBSoundSettingsChanged");
		BBNotificationServer.instance.addObserver(gameObject, "BBCrossfadeToBackground");
		BBNotificationServer.instance.addObserver(gameObject, "BBCrossfadeToCombat");
		BBNotificationServer.instance.addObserver(gameObject, "BBPlayRoll");
		BBNotificationServer.instance.addObserver(gameObject, "BBPlayPageFlip");
		BBNotificationServer.instance.addObserver(gameObject, "BBPlayBoxCheck");
		BBNotificationServer.instance.addObserver(gameObject, "BBPlayFight");
		BBNotificationServer.instance.addObserver(gameObject, "BBPlayTradeSound");
		BBNotificationServer.instance.addObserver(gameObject, "BBPlayCombatHit");
		BBNotificationServer.instance.addObserver(gameObject, "BBPlayWhipHit");
		BBNotificationServer.instance.addObserver(gameObject, "BBPlayActivate");
		BBNotificationServer.instance.addObserver(gameObject, "BBPlayTheEnd");
	}

	private void OnLevelWasLoaded(int level) {
		// Registration is repeated 0.25 seconds after each scene load.
		Invoke("setupObservers", 0.25f);
		BBSoundSettingsChanged();
	}
	
	public void BBCrossfadeToNothing() {
		if(musicOn) {
			musicSourceBackground.fadeOut();
			musicSourceCombat.fadeOut();
		}
	}
	public void BBCrossfadeToBackground() {
		this.musicSourceCombat.fadeOut();
		// With backgroundMusicOnlyInMenu set, a crossfade only fades the other music out.
		if(BBConfigManager.instance.boolForKey("backgroundMusicOnlyInMenu"))
			return;
		if(musicOn) {
			musicSourceBackground.fadeIn();
		}
	}
	
	public void BBCrossfadeToCombat() {
		this.musicSourceBackground.fadeOut();
		if(BBConfigManager.instance.boolForKey("backgroundMusicOnlyInMenu"))
			return;
		if(musicOn) {
			musicSourceCombat.fadeIn();
		}
	}
	
	public void BBSoundSettingsChanged() {
		// Both prefs default to 0, so effects and music are off until they are set.
		if(PlayerPrefs.GetInt("BBSoundEffectsOn", 0) == 0) {
			effectsOn = false;
		} else {
			effectsOn = true;
		}
		
		// Music off fades both tracks out; when music is on, background music restarts only in
		// level 1 or levels above 2.
		if(PlayerPrefs.GetInt("BBMusicOn", 0) == 0) {
			musicOn = false;
			musicSourceBackground.fadeOut();
			musicSourceCombat.fadeOut();
		} else {
			musicOn = true;
			if(musicSourceBackground.audio.isPlaying == false) {
				if(Application.loadedLevel == 1 || Application.loadedLevel > 2)
					musicSourceBackground.fadeIn();
			}
		}
	}

	public void playSoundWithKey(string soundKey) {
		if(soundKey == null || soundKey.Length < 1)
			return;
		string filename = BBConfigManager.instance.stringForKey(soundKey);
		if(filename == null || filename.Length < 1)
			return;
		// Resources.Load takes a path without an extension, so "click.caf" loads
		// Media/soundFX/click.
		filename = filename.Replace(".caf", string.Empty);
		AudioClip clip = Resources.Load("Media/soundFX/" + filename) as AudioClip;
		this.playClip(clip);
	}
	
	public void BBPlayBoxCheck() {
		this.playClip(this.buttonClick);
	}
	public void BBPlayTradeSound() {
		this.playClip(this.trade);
	}
	public void BBPlayTheEnd() {
		this.playClip(this.theEnd);
	}
	public void BBPlayRoll() {
		this.playClip(this.roll);
	}

	public void BBPlayCombatHit() {
		this.playClip(this.combatHit);
	}
	
	public void BBPlayWhipHit() {
		// Reuses the combat hit clip at pitch 1.3.
		this.playClipWithPitch(this.combatHit, 1.3f);
	}
	
	public void BBPlayPageFlip() {
		this.playClip(this.pageFlip);
	}
	public void BBPlayFight() {
		this.playClip(this.fight);
	}
	public void BBPlayActivate() {
		this.playClip(this.buttonClick);
	}
	
	public void playClip(AudioClip clip) {
		playClipWithPitch(clip, 1.0f);
	}
	
	public void playClipWithPitch(AudioClip clip, float pitch) {
		if(effectsOn == false)
			return;

		// Uses the first idle source; if every source is busy, the sound is dropped.
		foreach(AudioSource source in sources) {
			if(source.isPlaying == false) {
				source.clip = clip;
				source.Play();
				source.pitch = pitch;
				return;
			}
		}
	}
}
