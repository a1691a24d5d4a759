/*
 * Checks interface pieces in the loaded scene: config text on labels and how they scale, the
 * font-size control and the retro checkbox with their stored preferences, panels that pop and
 * slide and close on notifications, a popup's camera zoom, page dots and placement helpers. Timed
 * effects are checked by moving the host clock forward with RunFor and reading transforms midway
 * and at the end.
 */
using UnityEngine;
using Xunit;

// labels, the settings checkbox, panels and page dots
public class InterfaceTests : BookboundTest
{
	static GameObject find(string path) { return OrientationTests.find(path); }

	[Fact]
	public void MenuLabelsShowConfigTextAtTheMenuScaleAndShrinkToTheirWidth()
	{
		load("MainMenu");
		TextMesh rules = find("Buttons/RulesButton/Label").GetComponent<TextMesh>();
		TextMesh achievements = find("Buttons/AchievementsButton/Label").GetComponent<TextMesh>();
		Assert.Equal("Rules", rules.text);
		Assert.Equal(12f, rules.transform.localScale.x);
		OrientationTests.near(new Vector3(0, -4, 0), rules.transform.localPosition);
		Assert.Equal("Achievements", achievements.text);
		// Achievements is too long at scale 12, so its scale is reduced until its width falls
		// between 90 and 100.
		Assert.InRange(achievements.transform.localScale.x, 10f, 11.9f);
		Assert.InRange(achievements.renderer.bounds.size.x, 90f, 100f);

		UILabel heading = find("SettingsPanel/Title").GetComponent<UILabel>();
		Assert.Equal("Settings", heading.text);
		Assert.InRange(heading.relativeSize.x * heading.transform.localScale.x, 140f, 150f);

		TextMesh rulesText = GameObject.Find("MainMenu/RulesPanel").transform.Find("RulesText").GetComponent<TextMesh>();
		Assert.Equal(TextAlignment.Left, rulesText.alignment);
		// Wrapping inserts line breaks; turning them back into spaces gives the configured rules
		// text again.
		Assert.Equal(BBConfigManager.instance.stringForKey("main menu rules text"), rulesText.text.Replace("\n", " "));
		Assert.InRange(rulesText.renderer.bounds.size.x * 1000f, 250f, 300f);	// wrapped to 300 in a panel smashed to 0.001

		GameObject fontSize = find("SettingsPanel/FontSize");
		Assert.Equal("Text size", fontSize.transform.Find("Name").GetComponent<TextMesh>().text);
		fontSize.SendMessage("plusSize");
		// plusSize stores the new size, 29, and the Size label shows the same number.
		Assert.Equal(29f, PlayerPrefs.GetFloat("BBFontSize"));
		Assert.Equal("29", fontSize.transform.Find("Size").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void TheCharacterSheetShowsTheWeaponGoldAndItemsAsItSlidesIn()
	{
		play();
		character.pickupItemWithID("Club", 1);
		GameObject sheet = BookboundScenes.characterSheet();
		UnityHost.Frame();
		Transform sword = sheet.transform.Find("SwordIcon");
		Assert.Equal("Club", sheet.transform.Find("BestWeapon").GetComponent<TextMesh>().text);
		Assert.Equal("10", sheet.transform.Find("GoldCount").GetComponent<TextMesh>().text);
		Assert.Equal(Color.red, sheet.transform.Find("SkillBox/Left").GetComponent<MeshRenderer>().material.color);
		// The sword icon stays inactive until the sheet slides in, and even once it is active its
		// sprite stays disabled.
		Assert.False(sword.gameObject.activeSelf);

		sheet.SendMessage("slideIn");
		UnityHost.RunFor(0.6f);
		OrientationTests.near(Vector3.zero, sheet.transform.localPosition);
		Assert.True(sword.gameObject.activeSelf);
		Assert.False(sword.GetComponent<UISprite>().enabled);
		character.pickupItemWithID("Gold", 5);
		character.refreshStats();		// as every change to the inventory ends
		Assert.Equal("15", sheet.transform.Find("GoldCount").GetComponent<TextMesh>().text);

		BBNotificationServer.instance.postNotification("BBCloseSettingsNotification");
		UnityHost.RunFor(0.4f);		// its slide-out time
		// Sliding out moves the sheet 1200 down and makes the sword icon inactive again.
		OrientationTests.near(new Vector3(0, -1200, 0), sheet.transform.localPosition);
		Assert.False(sword.gameObject.activeSelf);
	}

	[Fact]
	public void TheRetroCheckboxStoresTheSkinAndTheFrameFollowsIt()
	{
		load("MainMenu");
		GameObject retroFrame = GameObject.Find("MainMenu").transform.Find("RetroFrame").gameObject;
		GameObject box = find("SettingsPanel/RetroCheckbox");
		Assert.False(box.GetComponent<UICheckbox>().isChecked);

		// Each tap toggles the checkbox, so BBSkinMode flips between 1 and 0 and the retro frame's
		// active state follows it.
		UICamera.Tap(box, Vector2.zero);
		Assert.Equal(1, PlayerPrefs.GetInt("BBSkinMode"));
		Assert.True(retroFrame.activeSelf);
		UICamera.Tap(box, Vector2.zero);
		Assert.Equal(0, PlayerPrefs.GetInt("BBSkinMode"));
		Assert.False(retroFrame.activeSelf);
	}

	[Fact]
	public void MenuPanelsPopAndSlideInAndCloseOnTheSettingsNotification()
	{
		load("MainMenu");
		Transform rules = find("RulesPanel").transform, settings = find("SettingsPanel").transform;
		Transform contents = settings.Find("Contents");
		// A closed panel sits at scale 0.001 with its text inactive; opening it scales it to 1 and
		// shows the text.
		Assert.Equal(0.001f, rules.localScale.x, 4);
		Assert.False(rules.Find("RulesText").gameObject.activeSelf);

		UICamera.Tap(find("Buttons/RulesButton"), Vector2.zero);
		UICamera.Tap(find("SettingsButton"), Vector2.zero);
		UnityHost.RunFor(0.5f);
		Assert.Equal(1f, rules.localScale.x, 4);
		Assert.True(rules.Find("RulesText").gameObject.activeSelf);
		// Open settings sits at x 200; after closing it is at x 600 and shrunk to 0.001.
		OrientationTests.near(new Vector3(200, 0, 0), settings.localPosition);
		contents.localPosition = new Vector3(0, -300, 0);
		// The reset notification returns the dragged contents to the origin at once, with no frame
		// run.
		BBNotificationServer.instance.postNotification("BBResetDragPositionNotification");
		OrientationTests.near(Vector3.zero, contents.localPosition);

		BBNotificationServer.instance.postNotification("BBCloseSettingsNotification");
		UnityHost.RunFor(0.5f);
		Assert.Equal(0.001f, rules.localScale.x, 4);
		Assert.False(rules.Find("RulesText").gameObject.activeSelf);
		OrientationTests.near(new Vector3(600, 0, 0), settings.localPosition);
		Assert.Equal(0.001f, settings.localScale.x, 4);
	}

	[Fact]
	public void AFramePopupZoomsItsCameraInAndOutAndItsBackingPanelCloses()
	{
		load("MainMenu");
		BBPopupPopper popper = BookboundScenes.framePopup();
		Camera camera = popper.cameraToPop;
		// At 0.8 seconds the camera is still zooming, its width between 0.85 and 0.97; by 1.1
		// seconds it settles at 0.8 wide from x 0.1, which centres it.
		UnityHost.RunFor(0.8f);
		Assert.InRange(camera.rect.width, 0.85f, 0.97f);
		UnityHost.RunFor(0.3f);
		Assert.Equal(0.8f, camera.rect.width, 4);
		Assert.Equal(0.1f, camera.rect.x, 4);

		popper.SendMessage("startUnpopSelf");
		UnityHost.RunFor(1.1f);
		// Unity's overloaded equality makes a destroyed component equal to null, so this checks
		// that the popper was destroyed.
		Assert.True(popper == null);
		// The backing panel outlives the popup and goes only when BBCloseBackingPanel is posted
		// and a frame has run.
		Assert.NotNull(GameObject.Find("BackingPanel"));
		BBNotificationServer.instance.postNotification("BBCloseBackingPanel");
		UnityHost.Frame();
		Assert.Null(GameObject.Find("BackingPanel"));
	}

	[Fact]
	public void PageDotsShowThePageCountAndMarkTheCurrentPage()
	{
		load("MainMenu");
		BBPageMarkerController dots = BookboundScenes.pageMarkers(null);
		UnityHost.Frame();
		// The page count and marker index are set directly, and updateMarker rebuilds the dots
		// from them.
		dots.pageCount = 7;
		dots.markerIndex = 3;
		dots.updateMarker();
		BBPageMarker[] shown = dots.GetComponentsInChildren<BBPageMarker>();
		Assert.Equal(7, shown.Length);
		// With markerIndex 3, the third dot, shown[2], is white at full scale 16, and the fourth
		// is grey at 16 times 0.7.
		Assert.Equal(Color.white, shown[2].sprite.color);
		Assert.Equal(16f, shown[2].transform.localScale.x);
		Assert.Equal(Color.grey, shown[3].sprite.color);
		Assert.Equal(16f * 0.7f, shown[3].transform.localScale.x);
		// Seven dots span -60 to 60, 20 apart.
		Assert.Equal(-60f, shown[0].transform.localPosition.x);
		Assert.Equal(60f, shown[6].transform.localPosition.x);

		dots.pageCount = 2;
		dots.updateMarker();
		Assert.Equal(2, dots.GetComponentsInChildren<BBPageMarker>().Length);
		dots.pageCount = 1;
		dots.updateMarker();
		// Two pages show two dots, but a single page shows none.
		Assert.Empty(dots.GetComponentsInChildren<BBPageMarker>());
	}

	[Fact]
	public void SmallHelpersPlaceTheirObjectsOnTheScreen()
	{
		load("MainMenu");
		UnityHost.Frame();
		int tilted = 0;
		foreach (Transform thumb in find("Gallery").transform)
		{
			// DeltaAngle maps the stored angle from 0..360 into -180..180, so small tilts either
			// way compare against 3.
			float z = Mathf.DeltaAngle(0f, thumb.localEulerAngles.z);
			Assert.InRange(z, -3f, 3f);
			if (z != 0f) tilted++;
		}
		Assert.True(tilted > 0);
		Assert.Equal(10f, find("Backdrop").transform.localPosition.z);
		Assert.Equal(-462f, find("VersionLabel").transform.localPosition.y);
		Assert.Equal(-192f, find("Divider").transform.localPosition.x);

		Transform button = find("Buttons/RulesButton").transform;
		UICamera.Tap(button.gameObject, Vector2.zero);
		UnityHost.RunFor(0.1f);
		// A tap dips the button to between -2 and -4 by 0.1 seconds, and by 0.3 seconds it is back
		// at 0.
		Assert.InRange(button.localPosition.y, -4f, -2f);
		UnityHost.RunFor(0.2f);
		Assert.Equal(0f, button.localPosition.y);
	}
}
