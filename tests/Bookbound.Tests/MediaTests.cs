/*
 * Drives the game's timeline, clip effect, fader, sound and input components through the simulated
 * Unity host, then checks what they produced frame by frame. Each test loads a scene through the
 * BookboundTest base and builds its objects with BookboundScenes helpers. It then advances time
 * with UnityHost.Frame or RunFor and asserts on positions, alphas, audio state, or the names
 * collected by a Heard component. Input is faked by writing Input fields, key and mouse presses,
 * or touch lists before a frame runs, so a change is only seen after the next frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MediaTests : BookboundTest
{
	/// <summary>
	/// Gives a new, named object a Heard component, whose names list the tests read to learn which
	/// messages reached that object.
	/// </summary>
	static Heard heardOn(string name)
	{
		return new GameObject(name).AddComponent<Heard>();
	}

	// ---- timeline and clip effects ----
	[Fact]
	public void ATimelinePlaysItsClipsInsideTheirWindows()
	{
		load("MainMenu");
		BBTimelineController timeline = BookboundScenes.timeline();
		// The second argument is where the clip starts on the play head, as the asserts below bear
		// out: the sound at 0.5, the move and fade at 1, the caption at 2, the trigger at 3 and
		// the destroyer at 4.
		BBTimelineTransform move = BookboundScenes.timelineClip<BBTimelineTransform>(timeline, 1f);
		// With a duration of 4 and eases of 1, the move spans 1 to 5. It lerps start to easeIn
		// over 1 to 2, easeIn to easeOut over 2 to 4, and easeOut to end over 4 to 5.
		move.duration = 4f; move.easeIn = 1f; move.easeOut = 1f;
		move.startPosition = new Vector3(0, 0, 0); move.easeInPosition = new Vector3(10, 0, 0);
		move.easeOutPosition = new Vector3(20, 0, 0); move.endPosition = new Vector3(40, 0, 0);
		move.objectToTransform = new GameObject("Mover");
		// Same window as the move: the title's alpha rises over 1 to 2, holds at 1, and falls over
		// 4 to 5.
		BBTimelineFadeClip fade = BookboundScenes.timelineClip<BBTimelineFadeClip>(timeline, 1f);
		fade.duration = 4f; fade.easeIn = 1f; fade.easeOut = 1f;
		fade.objectsToFade = new UIWidget[] { new GameObject("Title").AddComponent<UILabel>() };
		BBTimelineSound sound = BookboundScenes.timelineClip<BBTimelineSound>(timeline, 0.5f);
		sound.gameObject.AddComponent<AudioSource>().clip = Resources.Load("Media/soundFX/modRoll") as AudioClip;
		timeline.waitForSoundToLoad = sound;
		BBTimelineClip show = BookboundScenes.timelineClip<BBTimelineClip>(timeline, 2f);
		// The caption is active only from 2 to 3, so it is on at 2.5 and off again at 3.5.
		show.duration = 1f;
		show.objectsToActivate = new GameObject[] { new GameObject("Caption") };
		Heard button = heardOn("Button");
		BBTimelineTrigger trigger = BookboundScenes.timelineClip<BBTimelineTrigger>(timeline, 3f);
		// The trigger fires this clip event, which is expected to send OnClick to buttonToActivate
		// exactly once.
		BBClipButton press = button.gameObject.AddComponent<BBClipButton>();
		press.buttonToActivate = button.gameObject;
		trigger.eventsToTrigger = new BBClipEvent[] { press };
		BBTimelineDestroyer destroyer = BookboundScenes.timelineClip<BBTimelineDestroyer>(timeline, 4f);
		destroyer.objectsToDestroy = new GameObject[] { new GameObject("Intro") };
		// Every clip is configured before the timeline is activated, because activation starts the
		// play head.
		timeline.gameObject.SetActive(true);

		Transform mover = move.objectToTransform.transform;
		UIWidget title = fade.objectsToFade[0];
		// runTo returns where the play head really is, which can overshoot the target by up to one
		// frame, so the asserts use at rather than the target.
		float at = runTo(timeline, 0.3f);
		// At 0.3 no clip has started yet, and the faded title begins inactive.
		Assert.False(sound.audio.isPlaying);
		Assert.False(show.objectsToActivate[0].activeSelf);
		Assert.False(title.gameObject.activeSelf);

		at = runTo(timeline, 0.9f);		// the sound plays from where the timeline is
		Assert.True(sound.audio.isPlaying);
		// For example, if the play head stopped at 0.92, the sound has played for 0.42 seconds
		// since its start at 0.5.
		Assert.Equal(at - 0.5f, sound.audio.time, 3);

		at = runTo(timeline, 1.5f);		// easing in
		// At 1.5, the move is halfway from 0 to 10 (x = 5), and the alpha is 0.5.
		Assert.Equal(Mathf.Lerp(0, 10, at - 1f), mover.localPosition.x, 3);
		Assert.Equal(at - 1f, title.color.a, 3);

		at = runTo(timeline, 2.5f);		// the middle
		// At 2.5, a quarter of the way through the 2 to 4 stretch, x is 12.5 while the alpha holds
		// at full.
		Assert.Equal(Mathf.Lerp(10, 20, (at - 2f) / 2f), mover.localPosition.x, 3);
		Assert.Equal(1f, title.color.a);
		Assert.True(show.objectsToActivate[0].activeSelf);
		// Posting this during the sound's play is expected to bring its volume to 0 by 3.5.
		BBNotificationServer.instance.postNotification("BBTimelineSoundFadeOutNotification");

		at = runTo(timeline, 3.5f);
		// The trigger placed at 3 has fired its event once.
		Assert.Equal(new List<string> { "OnClick" }, button.names);
		Assert.False(show.objectsToActivate[0].activeSelf);
		Assert.Equal(0f, sound.audio.volume);

		at = runTo(timeline, 4.5f);		// easing out
		// At 4.5, x = Lerp(20, 40, 0.5) = 30, and the alpha is back down to 0.5.
		Assert.Equal(Mathf.Lerp(20, 40, 1f - (5f - at)), mover.localPosition.x, 3);
		Assert.Equal(1f - (at - 4f), title.color.a, 3);
		// The destroyer at 4 removed both its target and its own object.
		Assert.Null(GameObject.Find("Intro"));
		Assert.Null(GameObject.Find("BBTimelineDestroyer"));

		// Past the end at 5, the moved and faded objects are deactivated, and the trigger has not
		// fired a second time.
		runTo(timeline, 5.5f);
		Assert.False(mover.gameObject.activeSelf);
		Assert.False(title.gameObject.activeSelf);
		Assert.Equal(new List<string> { "OnClick" }, button.names);
	}

	// the timeline's time is where its play head is
	static float runTo(BBTimelineController timeline, float time)
	{
		while (timeline.playHead.transform.localPosition.x < time) UnityHost.Frame();
		// The loop steps whole frames with no limit, so the timeline must be active and its play
		// head must reach time. The value returned is the first position at or beyond time.
		return timeline.playHead.transform.localPosition.x;
	}

	[Fact]
	public void ATriggerFiresEachClipEffectToItsEndValue()
	{
		load("MainMenu");
		BBTimelineController timeline = BookboundScenes.timeline();
		// Placed at 0, the trigger fires its events as soon as the timeline is activated.
		BBTimelineTrigger trigger = BookboundScenes.timelineClip<BBTimelineTrigger>(timeline, 0f);
		GameObject stage = new GameObject("Stage");
		BBClipFader fader = BookboundScenes.child(stage, "Fader").AddComponent<BBClipFader>();
		fader.gameObject.AddComponent<UISprite>();
		// The fade runs from 0 to 0.8 over one second after a half-second delay, so it is finished
		// 1.5 seconds after the trigger.
		fader.startAlpha = 0f; fader.endAlpha = 0.8f; fader.fadeTime = 1f; fader.startDelay = 0.5f;
		BBClipInAndOut inAndOut = BookboundScenes.child(stage, "InAndOut").AddComponent<BBClipInAndOut>();
		// Linear moves of half a second each: in to showPosition, and later back out to
		// parkPosition.
		inAndOut.parkPosition = new Vector3(-5, 0, 0); inAndOut.showPosition = new Vector3(5, 0, 0); inAndOut.linearMove = true;
		inAndOut.moveInTime = 0.5f; inAndOut.moveOutTime = 0.5f;
		BBClipKenBurns kenBurns = BookboundScenes.child(stage, "KenBurns").AddComponent<BBClipKenBurns>();
		kenBurns.movement = new Vector3(1, 2, 0); kenBurns.endScale = new Vector3(2, 2, 2);
		BBClipMoveTowardsPoint towards = BookboundScenes.child(stage, "Towards").AddComponent<BBClipMoveTowardsPoint>();
		towards.targetPoint = new Vector3(3, 3, 0); towards.moveTime = 1f;
		BBClipRotation rotation = BookboundScenes.child(stage, "Rotation").AddComponent<BBClipRotation>();
		rotation.endRotation = new Vector3(0, 0, 90);
		BBClipTextureLoader loader = BookboundScenes.child(stage, "Backdrop").AddComponent<BBClipTextureLoader>();
		loader.gameObject.AddComponent<UITexture>();
		loader.resourceName = "Media/timelineBackdrop";
		trigger.eventsToTrigger = new BBClipEvent[] { fader, inAndOut, kenBurns, towards, rotation, loader };
		// One frame before the timeline starts, the effects already show their start values: the
		// in-and-out object is parked, the fader is transparent, and no texture is loaded.
		UnityHost.Frame();
		Assert.Equal(new Vector3(-5, 0, 0), inAndOut.transform.localPosition);
		Assert.Equal(0f, fader.GetComponent<UIWidget>().color.a);
		Assert.Null(loader.GetComponent<UITexture>().mainTexture);

		timeline.gameObject.SetActive(true);
		// After 1.5 seconds the in-and-out object has arrived at its show position.
		UnityHost.RunFor(1.5f);
		Assert.Equal(new Vector3(5, 0, 0), inAndOut.transform.localPosition);
		// By 3 seconds in, every effect has reached its end value, and the in-and-out object has
		// gone back to park.
		UnityHost.RunFor(1.5f);
		Assert.Equal(0.8f, fader.GetComponent<UIWidget>().color.a);
		Assert.Equal(new Vector3(-5, 0, 0), inAndOut.transform.localPosition);
		Assert.Equal(new Vector3(1, 2, 0), kenBurns.transform.localPosition);
		Assert.Equal(new Vector3(2, 2, 2), kenBurns.transform.localScale);
		Assert.Equal(new Vector3(3, 3, 0), towards.transform.localPosition);
		Assert.Equal(90f, rotation.transform.localEulerAngles.z, 3);
		// The texture comes from Resources at resourceName, and its name is the last path segment.
		Assert.Equal("timelineBackdrop", loader.GetComponent<UITexture>().mainTexture.name);
	}

	// ---- the animation helper ----
	[Fact]
	public void TheAnimationHelperLerpsThenCompletesAndDefers()
	{
		load("MainMenu");
		List<float> values = new List<float>();
		bool lerped = false, delayed = false, typed = false;
		// lerpMe is expected to report values over one second, starting at 0, strictly rising and
		// ending at 1 or more, and then to call its completion. playAfterDelay calls back after
		// half a second.
		BBAnimationHelper.lerpMe(1f, v => values.Add(v), () => lerped = true);
		BBAnimationHelper.playAfterDelay(BBAnimationHelper.instance, 0.5f, () => delayed = true);
		UnityHost.RunFor(0.4f);
		Assert.False(lerped);
		Assert.False(delayed);
		// At 1.2 seconds in total, both the one-second lerp and the half-second delay have run.
		UnityHost.RunFor(0.8f);
		Assert.True(lerped);
		Assert.True(delayed);
		Assert.Equal(0f, values[0]);
		Assert.True(values[values.Count - 1] >= 1f);
		for (int i = 1; i < values.Count; i++) Assert.True(values[i] > values[i - 1]);

		// The callback waits for typed input: frames with no inputString leave it unfired, and
		// once it fires, the notifier component is removed from the helper.
		BBAnimationHelper.playOnNextInputEvent(() => typed = true);
		UnityHost.Frames(3);
		Assert.False(typed);
		Input.inputString = "x";
		UnityHost.Frame();
		Assert.True(typed);
		Assert.Null(BBAnimationHelper.instance.GetComponent<BBInputEventNotifier>());
	}

	// ---- scene change with a fade, faders ----
	[Fact]
	public void TheSceneLoaderCoversTheScreenThenLoadsTheScene()
	{
		load("MainMenu");
		BBSceneLoader loader = BookboundScenes.sceneLoader();
		UIWidget first = loader.objectsToFadeFirst[0], second = loader.objectsToFadeSecond[0];
		// Right after a scene loads, both fade groups uncover it and reach full transparency.
		UnityHost.RunFor(0.5f);			// a new scene uncovers itself
		Assert.True(first.color.a <= 0f);
		Assert.True(second.color.a <= 0f);

		// The first group covers the screen before the second finishes, and the old level stays
		// loaded until the fade is done. The new level is in place within about 0.7 seconds.
		GameObject.Find("_SCENE_CONTROL").GetComponent<BBSceneLoadController>().loadLevelInBackground("BookCover");
		UnityHost.RunFor(0.2f);
		Assert.True(first.color.a >= 1f);
		Assert.True(second.color.a < 1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		UnityHost.RunFor(0.5f);
		Assert.Equal("BookCover", Application.loadedLevelName);
	}

	[Fact]
	public void FadersFadeToBlackAndBackAndCallTheirActions()
	{
		load("MainMenu");
		BBFader fader = BookboundScenes.fader();
		Material black = fader.renderer.material;
		// startFade is expected to reach full black within 0.7 seconds.
		fader.startFade();
		UnityHost.RunFor(0.7f);
		Assert.Equal(1f, black.color.a);
		// The black fader outlives the level load, fades back to clear, and removes its
		// FaderCamera.
		Application.LoadLevel("BookCover");		// the fader outlives the load, then fades in and goes
		UnityHost.RunFor(0.8f);
		Assert.Equal(0f, black.color.a);
		Assert.Null(GameObject.Find("FaderCamera"));

		BBSimpleFader simple = BookboundScenes.simpleFader();
		// The simple fader's camera stays off until a fade starts.
		UnityHost.Frame();
		Assert.False(simple.myCamera.enabled);
		List<float> alphaAtCall = new List<float>();
		// Each action records the alpha at the time it is called. The first runs when fully
		// covered and the second when fully clear, and after that the camera is turned off again.
		simple.fadeWithActions(() => alphaAtCall.Add(simple.renderer.material.color.a), () => alphaAtCall.Add(simple.renderer.material.color.a));
		Assert.True(simple.myCamera.enabled);
		UnityHost.RunFor(0.7f);
		Assert.Equal(new List<float> { 1f }, alphaAtCall);
		UnityHost.RunFor(0.7f);
		Assert.Equal(new List<float> { 1f, 0f }, alphaAtCall);
		Assert.False(simple.myCamera.enabled);

		Heard target = heardOn("Target");
		simple.target = target.gameObject;
		simple.action = "OnClick";
		// With a target and action set, startFade sends the action message to the target once the
		// screen is covered.
		simple.startFade();
		UnityHost.RunFor(0.7f);
		Assert.Equal(new List<string> { "OnClick" }, target.names);
	}

	// ---- music and sound effects ----
	[Fact]
	public void SoundNotificationsPlayTheirClipsAndTheMusicFades()
	{
		load("Intro");
		play();
		BBSoundFX fx = GameObject.Find("SoundFX").GetComponent<BBSoundFX>();
		AudioSource background = fx.musicSourceBackground.audio, combat = fx.musicSourceCombat.audio;
		// The background music plays at a volume of 0.65.
		UnityHost.RunFor(1f);
		Assert.True(background.isPlaying);
		Assert.Equal("backgroundMusic", background.clip.name);
		Assert.Equal(0.65f, background.volume);

		// Each sound, whether from a notification or a playSoundWithKey message, takes the next
		// idle source, so the three sounds land on sources 0, 1 and 2.
		BBNotificationServer.instance.postNotification("BBPlayPageFlip");
		BBNotificationServer.instance.postNotification("BBPlayRoll");
		fx.SendMessage("playSoundWithKey", "mod roll sound");
		Assert.Equal(new string[] { "pageFlip", "roll", "modRoll" }, System.Array.ConvertAll(fx.sources, s => s.isPlaying ? s.clip.name : null));
		UnityHost.RunFor(0.5f);		// the page flip is over: its source is the first idle one
		BBNotificationServer.instance.postNotification("BBPlayWhipHit");
		// The whip hit reuses source 0 with the combatHit clip at a pitch of 1.3.
		Assert.Equal("combatHit", fx.sources[0].clip.name);
		Assert.Equal(1.3f, fx.sources[0].pitch);

		AudioSource chime = new GameObject("Chime").AddComponent<AudioSource>();		// a sound of its own
		chime.volume = 0.5f;
		// A separate BBSoundEffect keeps its own volume while effects are on. Once the preference
		// is set to 0 and the settings-changed notification is posted, its volume drops to 0 and
		// later effect notifications play nothing.
		chime.gameObject.AddComponent<BBSoundEffect>();
		UnityHost.RunFor(1f);
		Assert.Equal(0.5f, chime.volume);
		PlayerPrefs.SetInt("BBSoundEffectsOn", 0);
		BBNotificationServer.instance.postNotification("BBSoundSettingsChanged");
		BBNotificationServer.instance.postNotification("BBPlayBoxCheck");
		Assert.DoesNotContain(fx.sources, s => s.isPlaying);
		Assert.Equal(0f, chime.volume);

		// The crossfade stops the background music within a second and brings the combat music to
		// 0.65.
		BBNotificationServer.instance.postNotification("BBCrossfadeToCombat");
		UnityHost.RunFor(1f);
		Assert.False(background.isPlaying);
		Assert.True(combat.isPlaying);
		Assert.Equal(0.65f, combat.volume);

		// Pausing stops the combat music, and unpausing brings back only the combat track.
		UnityHost.Pause(true);
		UnityHost.RunFor(1f);
		Assert.False(combat.isPlaying);
		UnityHost.Pause(false);
		UnityHost.RunFor(1f);
		Assert.True(combat.isPlaying);
		Assert.False(background.isPlaying);
	}

	[Fact]
	public void ACrossfadeBackBeforeTheLastOneEndsKeepsTheMusicPlaying()
	{
		load("Intro");
		load("MainMenu");
		UnityHost.RunFor(1f);
		// The crossfade back is posted 0.2 seconds into the combat crossfade. It must leave the
		// background playing at full volume and the combat music stopped.
		BBNotificationServer.instance.postNotification("BBCrossfadeToCombat");
		UnityHost.RunFor(0.2f);
		BBNotificationServer.instance.postNotification("BBCrossfadeToBackground");
		UnityHost.RunFor(1.5f);
		BBSoundFX fx = GameObject.Find("SoundFX").GetComponent<BBSoundFX>();
		Assert.True(fx.musicSourceBackground.audio.isPlaying);
		Assert.Equal(0.65f, fx.musicSourceBackground.audio.volume);
		Assert.False(fx.musicSourceCombat.audio.isPlaying);
	}

	// ---- touches and keys ----
	[Fact]
	public void TouchesReachTheTouchedObjectAndKeysPostNotifications()
	{
		load("MainMenu");
		Camera cam = BookboundScenes.mainCamera();
		BBTouchController touches = BookboundScenes.touchController();
		Heard button = heardOn("Button");
		// The tag and collider make the button hit by the touch raycast.
		button.tag = "touchable";
		button.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
		button.transform.position = new Vector3(0, 0, -1);		// before the menu's buttons
		foreach (string name in new string[] { "BBEscButtonPressed", "BBFlipForward", "BBFlipBackward" })
			BBNotificationServer.instance.addObserver(button.gameObject, name);
		UnityHost.RunFor(0.6f);

		// A press and release over the button's centre reports Began and then Ended, each with the
		// touched object's name.
		Input.mousePosition = cam.WorldToScreenPoint(Vector3.zero);
		Input.PressMouse(0);
		UnityHost.Frame();
		Input.ReleaseMouse(0);
		UnityHost.Frame();
		Assert.Equal(new List<string> { "singleTouch Began Button", "singleTouch Ended Button" }, button.names);

		button.names.Clear();		// let go elsewhere: the touch is cancelled
		Input.PressMouse(0);
		UnityHost.Frame();
		Input.mousePosition = new Vector3(10, 10, 0);
		Input.ReleaseMouse(0);
		UnityHost.Frame();
		Assert.Equal("singleTouch Canceled Button", button.names[button.names.Count - 1]);

		button.names.Clear();
		// Escape, right arrow and left arrow each post one notification, and the button observes
		// all three.
		Input.PressKey(KeyCode.Escape);
		UnityHost.Frame();
		Input.ReleaseKey(KeyCode.Escape);
		Input.PressKey(KeyCode.RightArrow);
		UnityHost.Frame();
		Input.ReleaseKey(KeyCode.RightArrow);
		Input.PressKey(KeyCode.LeftArrow);
		UnityHost.Frame();
		Input.ReleaseKey(KeyCode.LeftArrow);
		Assert.Equal(new List<string> { "BBEscButtonPressed", "BBFlipForward", "BBFlipBackward" }, button.names);

		// With a popup camera registered, the right arrow posts no page flip, so the count stays
		// at 3.
		touches.registerPopupCamera(cam);		// under a popup the arrows turn no page
		Input.PressKey(KeyCode.RightArrow);
		UnityHost.Frame();
		Assert.Equal(3, button.names.Count);
	}

	[Fact]
	public void AKeyHandlerRegisteredAfterAFinishedKeyboardGetsAFreshOne()
	{
		load("MainMenu");
		BookboundScenes.mainCamera();
		BBTouchController touches = BookboundScenes.touchController();
		Heard first = heardOn("NameField");
		// Registering opens a keyboard on the next frame. When that keyboard is done, the handler
		// gets reportKeyEventFinish with the typed text.
		touches.registerForKeyEvents(first.gameObject);
		UnityHost.Frame();
		TouchScreenKeyboard keyboard = TouchScreenKeyboard.lastOpened;
		keyboard.text = "Ann";
		keyboard.done = true;
		UnityHost.Frame();
		Assert.Equal("reportKeyEventFinish Ann", first.names[first.names.Count - 1]);
		touches.deregisterForKeyEvents(first.gameObject);

		Heard second = heardOn("RiddleField");		// a later field opens the keyboard again
		// The next field gets a new keyboard rather than the finished one, and its first report
		// carries empty text.
		touches.registerForKeyEvents(second.gameObject);
		UnityHost.Frame();
		Assert.NotSame(keyboard, TouchScreenKeyboard.lastOpened);
		Assert.Equal(new List<string> { "reportKeyEvent " }, second.names);
	}

	// ---- swipe and tap ----
	[Fact]
	public void ASwipeFiresOnceAndATapFiresInsideItsArea()
	{
		load("MainMenu");
		GameObject page = BookboundScenes.build("Page", null);
		page.AddComponent<BBSwipeRecognizer>().detectionDirection = SwipeDirection.SwipeLeft;
		Heard swiped = page.AddComponent<Heard>();
		GameObject right = BookboundScenes.build("RightEdge", null);
		BBTapRecognizer tap = right.AddComponent<BBTapRecognizer>();
		tap.normalizedMinimum = new Vector2(0.66f, 0f);
		tap.message = "onSwipe";
		Heard tapped = right.AddComponent<Heard>();
		page.SetActive(true);
		right.SetActive(true);
		UnityHost.Frame();

		page.SendMessage("OnPress", true);
		// Four drags of -10 add up to 40 pixels leftwards, which counts as one swipe.
		for (int i = 0; i < 4; i++) page.SendMessage("OnDrag", new Vector2(-10, 2));
		page.SendMessage("OnPress", false);
		Assert.Equal(new List<string> { "onSwipe" }, swiped.names);
		// A rightward drag and a 15-pixel leftward drag produce no swipe, so the threshold lies
		// between 15 and 40 pixels.
		UICamera.Drag(page, new Vector2(30, 0));		// the other way
		UICamera.Drag(page, new Vector2(-15, 0));		// too short
		Assert.Single(swiped.names);

		// Only the tap at x = 700 lands inside the area that starts at 0.66 of the width, so
		// onSwipe is heard once.
		UICamera.Tap(right, new Vector2(700, 500));
		UICamera.Tap(right, new Vector2(300, 500));		// outside the area
		Assert.Single(tapped.names.FindAll(m => m == "onSwipe"));
	}

	// ---- pinch and pan zoom ----
	[Fact]
	public void APinchScalesTheMapWithinItsLimitsAndReleaseRecentresIt()
	{
		load("MainMenu");
		Camera cam = BookboundScenes.mainCamera();
		BBZoomToucher zoom = BookboundScenes.zoomMap();
		UnityHost.Frame();
		GameObject tile = zoom.GetComponent<BBZoomSimple>().getZoomTile(0);
		// The map's own renderer is off, and its zoom tiles share the map's mesh to draw it in its
		// place.
		Assert.False(zoom.renderer.enabled);		// the tiles draw the map's own quad in its place
		Assert.Same(zoom.GetComponent<MeshFilter>().sharedMesh, tile.GetComponent<MeshFilter>().sharedMesh);

		touch(TouchPhase.Began, 334, 434);
		// The finger gap grows from 100 to 300 pixels, and the scale is expected to reach 6.
		touch(TouchPhase.Moved, 234, 534);		// three times as far apart
		Assert.Equal(6f, zoom.transform.localScale.x, 3);
		// A 20-pixel gap would shrink the map below its limit, so the scale stops at minScale.
		touch(TouchPhase.Moved, 374, 394);		// far closer: no smaller than the least scale
		Assert.Equal(zoom.minScale, zoom.transform.localScale.x, 3);
		touch(TouchPhase.Ended, 374, 394);
		UnityHost.RunFor(0.5f);

		// After release, the tile is recentred so that the map's edge meets the left of the view
		// and 1500/2048 of its width reaches the right, and its top meets the top of the view and
		// 1200/2048 of its height reaches the bottom.
		Bounds b = tile.renderer.bounds;
		Vector3 size = zoom.collider.bounds.size;
		Assert.True(cam.WorldToViewportPoint(b.min).x <= 0.001f);
		Assert.True(cam.WorldToViewportPoint(b.min + size * (1500f / 2048f)).x >= 0.999f);
		Assert.True(cam.WorldToViewportPoint(b.max).y >= 0.999f);
		Assert.True(cam.WorldToViewportPoint(b.max - size * (1200f / 2048f)).y <= 0.001f);

		Vector3 before = zoom.transform.position;		// one finger pans the map with it
		Input.touchList.Add(new Touch { fingerId = 0, position = new Vector2(384, 512), phase = TouchPhase.Began });
		UnityHost.Frame();
		// Dragging one finger 102.4 pixels left moves the map one world unit left.
		Input.touchList[0] = new Touch { fingerId = 0, position = new Vector2(384 - 102.4f, 512), phase = TouchPhase.Moved };
		UnityHost.Frame();
		Assert.Equal(before.x - 1f, zoom.transform.position.x, 3);
	}

	/// <summary>
	/// Replaces the touch list with two fingers at y = 512 in the same phase, then runs one frame
	/// so the zoom reads them.
	/// </summary>
	static void touch(TouchPhase phase, float x1, float x2)
	{
		Input.touchList.Clear();
		Input.touchList.Add(new Touch { fingerId = 0, position = new Vector2(x1, 512), phase = phase });
		Input.touchList.Add(new Touch { fingerId = 1, position = new Vector2(x2, 512), phase = phase });
		UnityHost.Frame();
	}

	// ---- TexturePacker sprites ----
	[Fact]
	public void ASpriteTakesItsFrameFromTheSheet()
	{
		load("MainMenu");
		Mesh mesh = BookboundScenes.packedSprite("settingsButton~ipad.png").GetComponent<MeshFilter>().mesh;
		UnityHost.Frame();
		// The 128 by 64 frame is centred on the origin. The UVs flip v because the sheet's frame
		// rows count down from the top of a 1024 sheet.
		Assert.Equal(new Vector3(-64, -32, 0), mesh.vertices[0]);
		Assert.Equal(new Vector3(64, 32, 0), mesh.vertices[3]);
		Assert.Equal(new Vector2(0, 1 - 64f / 1024), mesh.uv[0]);
		Assert.Equal(new Vector2(128f / 1024, 1), mesh.uv[3]);
		// Two triangles cover the quad, and every vertex colour is white.
		Assert.Equal(new int[] { 0, 2, 1, 1, 2, 3 }, mesh.triangles);
		Assert.All(mesh.colors, c => Assert.Equal(Color.white, c));

		BBTexturePackerSprite rotated = BookboundScenes.packedSprite("backButton~ipad.png");
		UnityHost.Frame();
		mesh = rotated.GetComponent<MeshFilter>().mesh;
		Assert.Equal("spriteSheet", rotated.renderer.sharedMaterial.name);
		// This frame sits turned in the sheet, 32 wide by 64 tall at (128, 256). The UVs cover
		// that region, while the first vertex starts at (32, -16) to turn the image back.
		Assert.Equal(new Vector3(32, -16, 0), mesh.vertices[0]);
		Assert.Equal(new Vector2(128f / 1024, 1 - 320f / 1024), mesh.uv[0]);
		Assert.Equal(new Vector2(160f / 1024, 1 - 256f / 1024), mesh.uv[3]);
	}
}
