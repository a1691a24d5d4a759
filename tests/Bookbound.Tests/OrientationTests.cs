/*
 * Loads the main menu under chosen screen sizes, languages and platforms. It checks what the
 * orientation controller derives from the screen, and how each orientation pass places, scales or
 * hides the menu objects. Values set on Screen, Input, Application or PlayerPrefs before load are
 * read as the scene starts; changes made afterwards show only once UnityHost.Frame has run an
 * update.
 */
using UnityEngine;
using Xunit;

// the screen profile, the objects each orientation pass places, and what the screen and language gate
public class OrientationTests : BookboundTest
{
	/// <summary>
	/// prefixes the menu root to the path; an object the scene does not hold comes back null, as
	/// the language test asserts
	/// </summary>
	internal static GameObject find(string path) { return GameObject.Find("MainMenu/" + path); }
	/// <summary>
	/// both vectors go into the failure message, so a miss shows where the object actually went
	/// </summary>
	internal static void near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, "expected " + expected + ", was " + actual); }

	[Fact]
	public void TheScreenProfileFollowsTheScreenOnTheNextLateUpdate()
	{
		// between two portrait sets: the last set the screen is not smaller than
		Screen.width = 1080;
		Screen.height = 1920;
		load("MainMenu");
		BBOrientationController screen = BBOrientationController.instance;
		Assert.False(screen.isLandscape);
		Assert.False(screen.doubleColumn);
		Assert.Equal(1f, screen.aspectScale);
		Assert.Equal(OrientationResolution.Standard, screen.resolutionMode);
		Assert.Equal(28f, PlayerPrefs.GetFloat("BBFontSize"));
		// at Standard the first atlas set points its reference atlas at the medium-resolution
		// atlas; Assert.Same checks it is that very object, not an equal one
		BBAtlasSet atlases = screen.atlasSets[0];
		Assert.Same(atlases.mediumRezAtlas, atlases.referenceAtlas.replacement);

		// past every landscape set: the largest
		Screen.width = 2560;
		Screen.height = 1600;
		// the new size is picked up on the next frame, so the asserts follow Frame rather than the
		// assignment
		UnityHost.Frame();
		Assert.True(screen.isLandscape);
		Assert.True(screen.isWide);
		Assert.True(screen.doubleColumn);
		Assert.Equal(2f, screen.aspectScale);
		Assert.Equal(OrientationResolution.High, screen.resolutionMode);
		Assert.Equal(2560f, BBOrientationController.screenWidth);

		// from the largest set down to a window smaller than every set: the smallest
		Screen.width = 320;
		Screen.height = 240;
		UnityHost.Frame();
		Assert.Equal(0.5f, screen.aspectScale);
		Assert.Equal(OrientationResolution.Low, screen.resolutionMode);
	}

	[Fact]
	public void AScreenSmallerThanEverySetTakesTheSmallest()
	{
		Screen.width = 240;
		Screen.height = 320;
		load("MainMenu");
		BBOrientationController screen = BBOrientationController.instance;
		Assert.Equal(0.5f, screen.aspectScale);
		Assert.Equal(OrientationResolution.Low, screen.resolutionMode);
		// half the 28 stored on the portrait screen above, just as the aspect scale is half of 1
		Assert.Equal(14f, PlayerPrefs.GetFloat("BBFontSize"));
	}

	[Fact]
	public void EachOrientationPassPlacesScalesAndHidesTheMenuObjects()
	{
		load("MainMenu");
		UnityHost.Frame();
		Transform title = find("Title").transform, corner = find("SettingsButton").transform, backdrop = find("Backdrop").transform;
		// RetroFrame is inactive in portrait, so it is reached through its parent's
		// transform.Find, which also returns inactive children
		Transform retroFrame = GameObject.Find("MainMenu").transform.Find("RetroFrame"), splash = find("Splash").transform;
		// the corner button sits at half the screen's width and height: (384, 512) here and again
		// on 768 by 1024 at the end, (1280, 800) on 2560 by 1600
		near(new Vector3(0, 360, 0), title.localPosition);
		near(new Vector3(384, 512, 0), corner.localPosition);
		near(new Vector3(768, 768, 1), backdrop.localScale);
		near(new Vector3(0, 128, 10), backdrop.localPosition);
		near(new Vector3(-264, -300, 0), find("Gallery/Thumb3").transform.localPosition);
		Assert.False(retroFrame.gameObject.activeSelf);
		// moved off its place so the landscape pass can be seen putting it back at zero
		splash.localPosition = new Vector3(5, 5, 0);

		Screen.width = 2560;
		Screen.height = 1600;
		UnityHost.Frame();
		near(new Vector3(-420, 200, 0), title.localPosition);
		near(new Vector3(1280, 800, 0), corner.localPosition);
		// the backdrop's scale follows the screen width: 768 before, 2560 here
		near(new Vector3(2560, 2560, 1), backdrop.localScale);
		near(new Vector3(0, -480, 10), backdrop.localPosition);
		Assert.Equal(2048, backdrop.GetComponent<UITexture>().mainTexture.width);
		near(new Vector3(0.75f, 0.75f, 1), find("Buttons").transform.localScale);
		near(new Vector3(208, -100, 0), find("Gallery/Thumb3").transform.localPosition);
		near(Vector3.zero, splash.localPosition);

		// a destroyed mover is left out of the next pass
		Object.Destroy(title.gameObject);
		UnityHost.Frame();
		Screen.width = 768;
		Screen.height = 1024;
		UnityHost.Frame();
		// the title keeps its landscape place while the corner goes back to its portrait one, so
		// only the destroyed object was skipped
		near(new Vector3(-420, 200, 0), title.localPosition);
		near(new Vector3(384, 512, 0), corner.localPosition);
	}

	[Fact]
	public void LockingTheOrientationKeepsTheDevicesOrientationInThePrefs()
	{
		PlayerPrefs.SetInt("BBScreenOrientationIsLocked", 1);
		PlayerPrefs.SetInt("BBScreenOrientationLockValue", (int)ScreenOrientation.LandscapeLeft);
		load("MainMenu");
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);

		BBOrientationController screen = BBOrientationController.instance;
		Input.deviceOrientation = DeviceOrientation.PortraitUpsideDown;
		// locking takes the device's current orientation, writes it as the lock value and applies
		// it to the screen
		screen.lockOrientation(true);
		Assert.Equal((int)ScreenOrientation.PortraitUpsideDown, PlayerPrefs.GetInt("BBScreenOrientationLockValue"));
		Assert.Equal(ScreenOrientation.PortraitUpsideDown, Screen.orientation);

		// a device lying flat locks to the screen's shape
		Input.deviceOrientation = DeviceOrientation.FaceUp;
		Screen.width = 1024;
		Screen.height = 768;
		// the frame runs first so the controller has seen the 1024 by 768 shape, wider than tall,
		// before the lock picks LandscapeLeft for it
		UnityHost.Frame();
		screen.lockOrientation(true);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);

		// unlocking clears the stored flag to 0 and hands the screen back to autorotation
		screen.lockOrientation(false);
		Assert.Equal(0, PlayerPrefs.GetInt("BBScreenOrientationIsLocked"));
		Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
	}

	[Fact]
	public void LanguagePlatformTabletAndAtlasSwitchersPickWhatTheMenuShows()
	{
		Application.systemLanguage = SystemLanguage.French;
		Application.platform = RuntimePlatform.IPhonePlayer;
		Screen.width = 1536;
		Screen.height = 2048;
		load("MainMenu");
		Assert.Null(find("EnglishBanner"));
		Assert.NotNull(find("FrenchBanner"));
		Assert.Equal("title_fr", find("Title").GetComponent<UISprite>().spriteName);
		Assert.NotNull(find("RateButton"));
		Assert.NotNull(find("TabletExtras"));
		BBUIAtlasSwitcher atlas = find("MenuAtlas").GetComponent<BBUIAtlasSwitcher>();
		Assert.Same(atlas.hdAtlas, atlas.referenceAtlas.replacement);

		// the stored language outranks the system language, which is still French here
		PlayerPrefs.SetString("au.com.privivel.language", "en");
		Application.platform = RuntimePlatform.LinuxPlayer;
		Screen.width = 768;
		Screen.height = 1024;
		// a fresh load rebuilds the menu, so every switcher picks again from the new language,
		// platform and 768 by 1024 screen
		load("MainMenu");
		Assert.NotNull(find("EnglishBanner"));
		Assert.Null(find("FrenchBanner"));
		Assert.Equal("title_en", find("Title").GetComponent<UISprite>().spriteName);
		Assert.Null(find("RateButton"));
		Assert.Null(find("TabletExtras"));
		atlas = find("MenuAtlas").GetComponent<BBUIAtlasSwitcher>();
		Assert.Same(atlas.sdAtlas, atlas.referenceAtlas.replacement);
	}
}
