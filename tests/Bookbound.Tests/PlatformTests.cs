/*
 * Builds single components by hand, wakes them and drives them with posted notifications, touch
 * events, mouse positions, pause calls and time steps, then checks what they move, send or log.
 * wake adds the component before the object is activated, and mainCamera gives a tagged
 * orthographic camera 1024 units tall centred on the origin. Heard objects record the names of
 * what they receive in order, which most asserts compare as arrays.
 */
using UnityEngine;
using Xunit;

public class PlatformTests : BookboundTest
{
	static void post(string notification) { BBNotificationServer.instance.postNotification(notification); }

	/// <summary>
	/// each call makes a new Observer object and registers it for every name given, so a test keeps
	/// one list of everything heard
	/// </summary>
	static Heard observer(params string[] notifications)
	{
		Heard heard = new GameObject("Observer").AddComponent<Heard>();
		foreach (string n in notifications) BBNotificationServer.instance.addObserver(heard.gameObject, n);
		return heard;
	}

	/// <summary>
	/// the component goes on before SetActive(true), so it wakes with the object; fields set on the
	/// result afterwards are in place by the next Frame
	/// </summary>
	static T wake<T>(string name) where T : Component
	{
		GameObject go = BookboundScenes.build(name, null);
		T component = go.AddComponent<T>();
		go.SetActive(true);
		return component;
	}

	static Camera mainCamera()
	{
		// orthographic size 512 shows 1024 world units top to bottom, one unit per pixel on a
		// 1024-high screen, with the camera 10 in front of the origin
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.orthographicSize = 512;
		camera.transform.position = new Vector3(0, 0, -10);
		return camera;
	}

	[Fact]
	public void ThePageButtonBarsSlideOnTheirNotificationsUnlessAPopupIsUp()
	{
		load("GamePage");
		BBTouchController touch = wake<BBTouchController>("TouchController");
		BBButtonSlider slider = PlatformScenes.pageButtons();
		UnityHost.Frame();
		// the bars start off-screen, 150 above and below, and slide to 0 once shown
		Assert.Equal(150f, slider.topButtons.transform.position.y);
		Assert.Equal(-150f, slider.bottomButtons.transform.position.y);

		post("BBShowPageButtons");
		UnityHost.RunFor(0.7f);
		Assert.Equal(0f, slider.topButtons.transform.position.y);
		Assert.Equal(0f, slider.bottomButtons.transform.position.y);
		// while the buttons show, the page marker slides down to -150
		Assert.Equal(-150f, slider.pageMarker.transform.position.y);

		post("BBTogglePageButtons");
		UnityHost.RunFor(0.7f);
		// the toggle hides them again: the cheat buttons go to 150 and the marker back to 0
		Assert.Equal(150f, slider.cheatButtons.transform.position.y);
		Assert.Equal(0f, slider.pageMarker.transform.position.y);

		// with a popup camera registered the toggle is ignored, so the top buttons stay hidden at
		// 150
		touch.registerPopupCamera(mainCamera());
		post("BBTogglePageButtons");
		UnityHost.RunFor(0.7f);
		Assert.Equal(150f, slider.topButtons.transform.position.y);
	}

	// a touch as the touch controller reports it: where it began, then where it ended
	static void touch(GameObject target, int index, float fromX, float toX, float toY)
	{
		target.SendMessage("singleTouch", new BBTouchEvent(index, new Vector2(fromX, 500), target, TouchPhase.Began, index));
		target.SendMessage("singleTouch", new BBTouchEvent(index, new Vector2(toX, toY), target, TouchPhase.Ended, index));
	}

	[Fact]
	public void ACentreTapOrSwipeTurnsThePageOrTogglesTheButtons()
	{
		load("GamePage");
		mainCamera();
		BBCenterNavButton nav = wake<BBCenterNavButton>("CenterNav");
		Heard heard = observer("BBFlipForward", "BBFlipBackward", "BBTogglePageButtons");
		UnityHost.Frame();
		// the nav button tags itself touchable when it wakes
		Assert.Equal("touchable", nav.tag);

		touch(nav.gameObject, 0, 700, 700, 500);		// a tap in the right quarter
		touch(nav.gameObject, 1, 384, 384, 500);		// in the middle
		touch(nav.gameObject, 2, 50, 50, 500);			// in the left quarter
		touch(nav.gameObject, 3, 400, 300, 500);		// a swipe to the left
		touch(nav.gameObject, 4, 400, 400, 600);		// a swipe up
		// at width 1024 the right quarter begins at 768, so the tap at 700 that flipped forward
		// before now lands in the middle and toggles
		Screen.width = 1024;							// the quarters follow the screen
		touch(nav.gameObject, 5, 700, 700, 500);
		touch(nav.gameObject, 6, 400, 300, 500);		// a swipe, then another and a tap with its touch index again
		touch(nav.gameObject, 6, 400, 300, 500);
		touch(nav.gameObject, 6, 50, 50, 500);
		Assert.Equal(new[] { "BBFlipForward", "BBTogglePageButtons", "BBFlipBackward", "BBFlipForward", "BBTogglePageButtons", "BBTogglePageButtons",
			"BBFlipForward", "BBFlipForward", "BBFlipBackward" }, heard.names.ToArray());
	}

	[Fact]
	public void EscapeAsksToQuitOnTheMainMenuAndPressesTheBackButtonInGame()
	{
		play();
		// isMainMenu is set before the first Frame, so escape asks to quit instead of pressing
		// back
		wake<BBNookEscapeInGame>("Escape").isMainMenu = true;
		UnityHost.Frame();
		post("BBEscButtonPressed");
		Assert.Equal("Close the book and quit?", popup.contentsLabel.text);
		press(0);
		Assert.True(Application.quitRequested);

		load("GamePage");
		BBNookEscapeInGame back = wake<BBNookEscapeInGame>("BackButton");
		Heard heard = back.gameObject.AddComponent<Heard>();
		Heard buttons = observer("BBTogglePageButtons");
		UnityHost.Frame();
		post("BBEscButtonPressed");
		post("BBMenuButtonPressed");
		// escape sends OnClick to the back button's own object once, and the menu button only
		// toggles the page buttons
		Assert.Single(heard.names, n => n == "OnClick");
		Assert.Equal(new[] { "BBTogglePageButtons" }, buttons.names.ToArray());
	}

	[Fact]
	public void APopupContainerClosesAndBringsBackTheDesktopMenu()
	{
		load("GamePage");
		GameObject menu = BookboundScenes.build("DesktopMenu", null);
		GameObject menuCamera = BookboundScenes.child(menu, "MenuCamera");
		Camera camera = menuCamera.AddComponent<Camera>();
		BBDesktopMenuHide hide = menuCamera.AddComponent<BBDesktopMenuHide>();
		menu.SetActive(true);
		Heard frame = new GameObject("FrameCamera").AddComponent<Heard>();
		GameObject container = BookboundScenes.build("Popup", null);
		container.AddComponent<BBPopupContainer>().frameCamera = frame.gameObject;
		Heard sprite = BookboundScenes.child(container, "Sprite").AddComponent<Heard>();
		container.SetActive(true);
		Heard backing = observer("BBCloseBackingPanel");
		UnityHost.Frame();

		// the first toggle hides the menu and its camera; after a second toggle the camera is
		// switched off by hand, so closing the popup can be seen turning it back on
		hide.toggleVisible();
		Assert.False(camera.enabled);
		Assert.False(menu.activeSelf);
		hide.toggleVisible();
		camera.enabled = false;

		container.SendMessage("closePopup");
		// the frame camera is told startUnpop, with the container's name
		Assert.Equal(new[] { "startUnpop Popup" }, frame.names.ToArray());
		post("unpopDidFinish");		// the popper has slid the popup away
		UnityHost.Frame();
		// == is used because it reports the destroyed container as null
		Assert.True(container == null);
		Assert.Equal(new[] { "deleteSprite" }, sprite.names.ToArray());
		Assert.Equal(new[] { "BBCloseBackingPanel" }, backing.names.ToArray());
		Assert.True(camera.enabled);
	}

	[Fact]
	public void TheScenePickerRoutesByTheSkipIntroPreference()
	{
		// both values run in one test, each with a new picker, the skip case first
		foreach (int skip in new[] { 1, 0 })
		{
			PlayerPrefs.SetInt("BBSkipIntro", skip);
			GameObject go = BookboundScenes.build("ScenePicker", null);
			BBLoadScenePicker picker = go.AddComponent<BBLoadScenePicker>();
			picker.allowAutoSkip = true;
			picker.mainMenuSceneName = "MainMenu";
			picker.introSceneName = "Intro";
			go.SetActive(true);
			UnityHost.Frame();
			Assert.Equal(skip == 1 ? "MainMenu" : "Intro", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TheIntroMoviePlaysInLandscapeThenTheMenuLoads()
	{
		Screen.orientation = ScreenOrientation.Portrait;
		BBHandheldMoviePlayer player = wake<BBHandheldMoviePlayer>("MoviePlayer");
		// within 3.1 s the movie at moviePath has played in LandscapeLeft with portrait
		// autorotation off; 0.4 s more loads the menu
		UnityHost.RunFor(3.1f);
		Assert.Equal(player.moviePath, Handheld.moviesPlayed[Handheld.moviesPlayed.Count - 1]);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.False(Screen.autorotateToPortrait);
		UnityHost.RunFor(0.4f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheCharacterResetStartsANewCharacterInSectionOne()
	{
		play();
		BBGameController.instance.changeSection(2);
		// section 2 has handed out the sword, so the reset can be seen taking it away
		Assert.True(character.carryingItem("Sword"));
		wake<BBCharacterReset>("CharacterReset");
		UnityHost.Frame();
		Assert.Equal(1, BBGameController.instance.section.sectionID);
		Assert.False(character.carryingItem("Sword"));
		Assert.True(character.carryingItem("CharacterFullyCreated"));
		// the new character is marked fully created and carries 10 gold
		Assert.Equal(10, character.inventoryItemQuantity("Gold"));
	}

	[Fact]
	public void AHoverAreaSendsEnterStayAndExit()
	{
		load("GamePage");
		Camera camera = mainCamera();
		wake<BBMouseOverController>("MouseOver");
		GameObject go = BookboundScenes.build("HoverArea", null);
		go.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		BBMouseOverArea area = go.AddComponent<BBMouseOverArea>();
		area.areaCamera = camera;
		area.stayDelay = 1f;
		Heard heard = go.AddComponent<Heard>();
		go.SetActive(true);
		UnityHost.RunFor(0.5f);
		// the 100-unit box at the origin maps to 384 ± 50 by 512 ± 50 pixels, hence (334, 462)
		// with size 100, worked out within half a second
		Assert.Equal(new Rect(334, 462, 100, 100), area.screenArea);

		Input.mousePosition = new Vector3(384, 512, 0);
		// 1.2 s inside the area, past the 1 s stay delay, brings one doMouseStay after
		// doMouseEnter; moving out brings doMouseExit
		UnityHost.RunFor(1.2f);
		Input.mousePosition = new Vector3(10, 10, 0);
		UnityHost.RunFor(1.2f);
		Assert.Equal(new[] { "doMouseEnter", "doMouseStay", "doMouseExit" }, heard.names.ToArray());
	}

	[Fact]
	public void AnalyticsLogTheDeviceAndTheSession()
	{
		play();
		wake<BBMetricsController>("Metrics");
		UnityHost.Frame();
		Assert.Contains("Flurry: session started", Debug.lines);
		Assert.Contains("Flurry: event Device_Model value=" + SystemInfo.deviceModel, Debug.lines);
		UnityHost.Pause(true);
		// pausing ends the session, the last line logged
		Assert.Equal("Flurry: session ended", Debug.lines[Debug.lines.Count - 1]);
	}

	[Fact]
	public void TheEffectsChangeTheirRenderersOverTime()
	{
		mainCamera();
		BBFade fade = BookboundScenes.build("Fade", null).AddComponent<BBFade>();
		fade.gameObject.AddComponent<MeshRenderer>();
		fade.fadeOnStart = true;
		fade.startColor = Color.white;
		fade.endColor = Color.black;
		fade.gameObject.SetActive(true);

		TextMesh text = BookboundScenes.build("Title", null).AddComponent<TextMesh>();
		text.font = new Font { material = new Material() };
		text.gameObject.AddComponent<BBFadeIn>();
		text.gameObject.SetActive(true);

		BBDynamicTexture dice = BookboundScenes.build("Dice", null).AddComponent<BBDynamicTexture>();
		dice.gameObject.AddComponent<MeshRenderer>();
		dice.gameObject.SetActive(true);

		BBLightningEffect lightning = BookboundScenes.build("Lightning", null).AddComponent<BBLightningEffect>();
		lightning.effect = lightning.gameObject.AddComponent<ImageEffectBase>();
		lightning.effect.enabled = false;
		lightning.thunder = lightning.gameObject.AddComponent<AudioSource>();
		lightning.gameObject.SetActive(true);

		BBCameraPageFlipper flipper = BookboundScenes.build("Flipper", null).AddComponent<BBCameraPageFlipper>();
		flipper.pageCell = BookboundScenes.child(flipper.gameObject, "Cell");
		flipper.pageCell2 = BookboundScenes.child(flipper.gameObject, "Cell2");
		flipper.gameObject.SetActive(true);
		wake<BBCameraDump>("CameraDump");

		UnityHost.RunFor(1.5f);
		Color half = fade.renderer.material.color;
		// halfway from white to black the red channel lies between 0.3 and 0.7, and the title's
		// font has faded in about as far
		Assert.InRange(half.r, 0.3f, 0.7f);
		Assert.InRange(text.font.material.color.a, 0.3f, 0.7f);
		Texture2D texture = (Texture2D)dice.renderer.material.mainTexture;
		Assert.Equal(Color.blue, texture.GetPixel(0, 1));
		Assert.Equal(Color.red, texture.GetPixel(1, 0));
		UnityHost.Frame();		// the one texture is drawn again, not a new one each frame
		Assert.Same(texture, dice.renderer.material.mainTexture);
		Assert.NotEqual(Vector3.zero, dice.transform.eulerAngles);
		// the camera page flipper has hidden its first cell, and the camera dump has logged the
		// width 768
		Assert.False(flipper.pageCell.activeSelf);
		Assert.Contains("width 768", Debug.lines);

		bool flashed = false;
		// the loop allows up to 450 frames for the flash and stops at the first frame the effect
		// is enabled
		for (int i = 0; i < 450 && !flashed; i++) { UnityHost.Frame(); flashed = lightning.effect.enabled; }
		Assert.True(flashed);
		Assert.NotEqual(1f, lightning.thunder.pitch);
		// by then the fade has finished and is destroyed, and the title has fully faded in
		Assert.True(fade == null);
		Assert.Equal(1f, text.font.material.color.a);
	}

	[Fact]
	public void TheFrameCounterShowsTheFrameRate()
	{
		BBFps fps = BookboundScenes.build("Fps", null).AddComponent<BBFps>();
		fps.textMesh = fps.gameObject.AddComponent<TextMesh>();
		fps.gameObject.SetActive(true);
		UnityHost.RunFor(0.6f);
		// the rate shows with two decimals after the x: prefix, 30 for the frames RunFor steps
		// here
		Assert.Equal("x:30.00", fps.textMesh.text);
	}
}
