/*
 * Each test reaches a scene through page(n), play() or load() and presses the UI by sending the
 * same messages its objects receive, such as OnClick, doTouchUp and OnPress. It advances the
 * engine with UnityHost.Frame, Frames or RunFor, then reads labels, transforms, prefs and saved
 * files. The RunFor times leave room for slides, flips and delayed loads to finish before the
 * assertions. page, layout, links, texts, lines, items and sprite come from the GamePageTest base
 * class.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// what the player presses on the game page, the book cover and the main menu: inventory, dialogs, settings,
// loading books and scenes, page chrome, image zoom, page decorations, developer tools
public class ActionTests : GamePageTest
{
	/// <summary>
	/// GameObject.Find returns null for a missing path, which the Assert.Null checks below rely on;
	/// text on a missing path fails with an exception instead.
	/// </summary>
	static GameObject find(string path) { return GameObject.Find(path); }
	static string text(string path) { return find(path).GetComponent<UILabel>().text; }
	/// <summary>
	/// Posts through the shared notification server, the same route the game's own objects use.
	/// </summary>
	static void post(string notification) { BBNotificationServer.instance.postNotification(notification); }

	[Fact]
	public void InventoryLabelsShowTheCharacterAfterTheLateLoadAndUsingAnItemAppliesItsBonus()
	{
		page(1);
		character.pickupItemWithID("Club", 1);
		character.pickupItemWithID("Key", 1);
		// Stamina starts at 18, so dropping 6 leaves the 12/18 expected below.
		character.dropItemWithID("Stamina", 6);
		// The inventory labels fill in late, so the test waits before reading them.
		UnityHost.RunFor(0.3f);
		string[] shown = { "Name", "GoldName", "Gold", "Stamina", "Skill", "Fear", "Damage", "DamageDice" };
		// The club supplies the Damage line and its dice.
		Assert.Equal(new[] { "Traveller", "Gold Pieces:", "10", "12/18", "12/10", "0/0", "Club 1D6+2", "1D6+2" },
			System.Array.ConvertAll(shown, s => text("Page/Inventory/Column1/" + s)));

		find("Page/InventoryButton").SendMessage("OnClick");
		find("Page/InventoryButton").SendMessage("doTouchUp");
		UnityHost.RunFor(0.4f);
		Assert.Equal("Iron Key", text("Page/Inventory/Column1/Items/Misc/List"));
		Assert.Null(find("Page/Inventory/Column2/Items/Misc"));		// the second column's list shows in landscape only

		GameObject provisions = find("Page/Inventory/Column1/Usable/UseItemButton(Clone)");
		// Each use consumes one provision and rebuilds the label.
		Assert.Equal("Provisions x2", provisions.GetComponentInChildren<UILabel>().text);
		provisions.SendMessage("doTouchUp");
		Assert.Equal("Provisions", provisions.GetComponentInChildren<UILabel>().text);
		UnityHost.RunFor(0.2f);
		// Worked numbers: 12 plus 4 gives 16; the second provision gives 18 instead of 20, because
		// Stamina stops at its maximum of 18.
		Assert.Equal("16/18", text("Page/Inventory/Column1/Stamina"));
		find("Page/Inventory/Column1/Usable/UseItemButton(Clone)").SendMessage("doTouchUp");
		UnityHost.RunFor(0.2f);
		Assert.Equal("18/18", text("Page/Inventory/Column1/Stamina"));
		// With no provisions left, the usable list shows its empty text.
		Assert.Equal("Nothing to eat or drink", text("Page/Inventory/Column1/Usable/Empty"));

		Screen.width = 1024;		// in landscape the items list stands in the second column
		Screen.height = 768;
		// One frame lets the new screen size be seen before the inventory opens again.
		UnityHost.Frame();
		find("Page/InventoryButton").SendMessage("doTouchUp");
		UnityHost.RunFor(0.3f);
		Assert.Equal("Iron Key", text("Page/Inventory/Column2/Items/Misc/List"));
		Assert.Null(find("Page/Inventory/Column1/Items/Misc"));
	}

	[Fact]
	public void HealBookmarkSaveAndFreeChoiceDoWhatTheirPopupsOffer()
	{
		page(1);
		// 18 minus 10 leaves the 8 that the popup quotes.
		character.dropItemWithID("Stamina", 10);
		find("Page/PageButtons/HealButton").SendMessage("doTouchUp");
		Assert.Equal("Your Stamina is 8. Rest and eat to restore it?", popup.contentsLabel.text);
		press(0);
		UnityHost.RunFor(0.7f);
		// The heal adds 4: 8 becomes 12.
		Assert.Equal("Your Stamina is now 12.", popup.contentsLabel.text);
		Assert.Equal(12, character.inventoryItemQuantity("Stamina"));
		press(0);

		find("Page/PageButtons/BookmarkButton").SendMessage("OnClick");		// the section's bookmarks are not saved yet
		Assert.Equal("You have placed no bookmarks.", popup.contentsLabel.text);
		press(0);
		find("Page/PageButtons/SaveButton").SendMessage("doTouchUp");
		// The save button writes the autosave, and reloading it shows the healed Stamina.
		Assert.Equal(12, BBGameController.instance.saveGameController.loadAutosavedCharacter().inventoryItemQuantity("Stamina"));
		find("Page/PageButtons/BookmarkButton").SendMessage("OnClick");
		UnityHost.RunFor(0.8f);
		Assert.Equal("A bookmark now marks this section.", popup.contentsLabel.text);
		Assert.Equal(1, PlayerPrefs.GetInt("BBUnusedBookmarkCount"));
		// ToArray gives object[]; the cast picks the IEnumerable<object> overload of
		// Assert.Contains.
		Assert.Contains("Bookmark at 1", (IEnumerable<object>)BBGameController.instance.saveGameController.saveGameNames().ToArray());
		press(0);

		// Before free choice, the second link is drawn as blocked.
		Assert.Equal("link_block_off", sprite(links()[1]));
		find("Page/PageButtons/FreeChoiceButton").SendMessage("doTouchUp");
		Assert.Equal("Free choice opens every link, whatever you carry.", popup.contentsLabel.text);
		press(0);
		// Two frames let the links redraw with the new mode.
		UnityHost.Frames(2);
		Assert.Equal("link_arrow_off", sprite(links()[1]));
		// The temp config is cleared here, yet freeReadModeActive is expected true afterwards, so
		// the second press sets the mode again without a popup.
		BBConfigManager.instance.resetTempConfig();
		find("Page/PageButtons/FreeChoiceButton").SendMessage("doTouchUp");		// once seen, no popup
		Assert.False(popup.isShowing);
		Assert.True(BBConfigManager.instance.boolForKey("freeReadModeActive"));
	}

	[Fact]
	public void GoBackReturnsToTheLastStepAndRestartGoesToTheBookCover()
	{
		page(1);
		// Following the link to section 2 gives the character the Sword.
		layout.linkActionTo(2);
		UnityHost.RunFor(1f);
		Assert.True(character.carryingItem("Sword"));
		find("Page/PageButtons/GoBackButton").SendMessage("OnClick");
		Assert.Equal("Go back one step?", popup.contentsLabel.text);
		press(0);
		UnityHost.RunFor(2f);
		Assert.Equal(1, BBGameController.instance.section.sectionID);
		// Going back restores both the section and the inventory from before the step.
		Assert.False(character.carryingItem("Sword"));
		Assert.Equal("The road to the old keep runs between", texts()[0]);

		find("Page/PageButtons/RestartButton").SendMessage("doTouchUp");
		Assert.Equal("Start the book again from the beginning?", popup.contentsLabel.text);
		// Button 1 declines, so the game page stays; button 0 below confirms and goes to the
		// cover.
		press(1);
		UnityHost.RunFor(2f);
		Assert.Equal("GamePage", Application.loadedLevelName);
		find("Page/PageButtons/RestartButton").SendMessage("doTouchUp");
		press(0);
		UnityHost.RunFor(2f);
		Assert.Equal("BookCover", Application.loadedLevelName);
	}

	[Fact]
	public void TheTweetButtonSlidesInAtTheEndOfATweetSectionAndSaysTwitterIsAway()
	{
		// The platform is set before the page loads so the tweet button is built for iPhone.
		Application.platform = RuntimePlatform.IPhonePlayer;
		page(1);
		GameObject tweet = find("Page/TweetButton");
		// In section 1, a click produces no popup.
		tweet.SendMessage("OnClick");		// nothing to tweet here
		Assert.False(popup.isShowing);
		layout.linkActionTo(30);
		UnityHost.RunFor(1f);
		post("BBFlipForward");		// to the section's last page
		UnityHost.RunFor(3.5f);
		// The button slides in only after the flip to the section's last page has finished.
		Assert.Equal(new Vector3(-150, 0, 0), tweet.transform.localPosition);
		tweet.SendMessage("OnClick");
		Assert.Equal("Twitter is not available.", popup.contentsLabel.text);
		press(0);
		// Hiding the page buttons slides the tweet button back with them.
		post("BBHidePageButtons");
		UnityHost.RunFor(0.4f);
		Assert.Equal(Vector3.zero, tweet.transform.localPosition);
	}

	[Fact]
	public void TheExtrasPopupLeadsToTheRulesTheGalleryTheAchievementsAndTheLore()
	{
		play();
		BBGameController.instance.autoSave();		// a player who has played
		// Each call reloads the main menu, so every choice starts from a fresh menu and a fresh
		// popup.
		System.Action<int> extras = button => {
			load("MainMenu");
			find("MainMenu/ExtrasButton").SendMessage("doTouchUp");		// a tap
			press(button);
			UnityHost.RunFor(1f);
		};
		extras(0);
		// Button 0 opens the rules as a non-game book on the game page; button 3 below opens the
		// lore the same way.
		Assert.Equal("GamePage", Application.loadedLevelName);
		Assert.True(BBGameController.instance.nonGameBook);
		Assert.Equal("How to read this book: read each section,", texts()[0]);
		extras(3);
		Assert.Equal("The old keep was raised by the lords of", texts()[0]);

		load("MainMenu");
		find("MainMenu/ExtrasButton").SendMessage("doTouchUp");
		Assert.Equal("Extras", popup.contentsLabel.text);
		Assert.Equal(new[] { "Rules", "Gallery", "Achievements", "Lore" }, System.Array.ConvertAll(new[] { 0, 1, 2, 3 }, i => text("PopupPanel/Popup/PopupButton" + i + "/Label")));
		extras(1);
		Assert.Equal("Gallery", Application.loadedLevelName);
		Assert.Equal("The Bridge", text("Gallery/Bridge/Label"));
		extras(2);
		Assert.Equal("Achievements", Application.loadedLevelName);
		// The three achievement buttons are expected in this order.
		Assert.Equal(new[] { "ACH_Treasure", "ACH_LuckyRoller", "ACH_UnluckyRoller" }, System.Array.ConvertAll(Object.FindObjectsOfType<BBAchievementButton>(), b => b.achievementID));
	}

	[Fact]
	public void FontSizeAndStyleChangeThePrefsAndTheLaidOutWordsAndSettingsCloseWithAClick()
	{
		page(1);
		// The sound player is fetched before any press so its sources can be inspected afterwards.
		BBSoundFX fx = BookboundScenes.soundFX();
		UnityHost.Frames(2);
		// The defaults are size 28 and the Serif set.
		Assert.Equal("28", text("Page/SettingsPanel/FontSize"));
		Assert.Equal("Serif", text("Page/SettingsPanel/FontName"));
		find("Page/SettingsPanel/FontLarger").SendMessage("doTouchUp");
		UnityHost.Frames(2);
		Assert.Equal(30f, PlayerPrefs.GetFloat("BBFontSize"));
		Assert.Equal("30", text("Page/SettingsPanel/FontSize"));
		// The laid-out words take the new size, not only the label and the pref.
		Assert.Equal(30, items(lines()[0])[0].GetComponent<TextMesh>().fontSize);
		PlayerPrefs.SetFloat("BBFontSize", 15);
		// Worked numbers: one step is 2 (28 to 30), so 15 would become 13; the result is clamped
		// to 14.
		find("Page/SettingsPanel/FontSmaller").SendMessage("doTouchUp");
		Assert.Equal(14f, PlayerPrefs.GetFloat("BBFontSize"));		// no smaller than minFontSize

		find("Page/SettingsPanel/FontStyle").SendMessage("doTouchUp");
		UnityHost.Frames(2);
		Assert.Equal("Sans", text("Page/SettingsPanel/FontName"));
		Assert.Equal(1, PlayerPrefs.GetInt("BBFontSetIndex"));
		// Style index 1 is the Sans set, and the laid-out words switch to its font.
		Assert.Equal("sans regular", items(lines()[0])[0].GetComponent<TextMesh>().font.name);

		GameObject panel = find("Page/SettingsPanel");
		find("Page/SettingsButton").SendMessage("OnClick");
		UnityHost.RunFor(0.5f);
		// Opening slides the panel to x 200; closing moves it to 600, and the dragged contents
		// return to the origin a little later.
		Assert.Equal(200, panel.transform.localPosition.x, 3);
		find("Page/SettingsPanel/Contents").transform.localPosition = new Vector3(0, 80, 0);		// dragged
		find("Page/SettingsPanel/CloseSettings").SendMessage("OnClick");
		UnityHost.RunFor(0.5f);
		Assert.Equal(600, panel.transform.localPosition.x, 3);
		UnityHost.RunFor(0.7f);
		Assert.Equal(Vector3.zero, find("Page/SettingsPanel/Contents").transform.localPosition);

		find("Page/SettingsPanel/ClickSound").SendMessage("OnClick");
		// The click-sound toggle plays the button clip at once, and a link press then plays the
		// clip named link.
		Assert.Contains(fx.sources, s => s.clip == fx.buttonClick);
		links()[0].SendMessage("doTouchUp");
		Assert.Contains(fx.sources, s => s.clip != null && s.clip.name == "link");
	}

	[Fact]
	public void ChangingTheLanguageReloadsTheBookAndTheMainMenu()
	{
		load("MainMenu");
		BBGameController.loadMainBook();
		// Heard collects the names of the messages it receives, so the test can see the
		// notification.
		Heard heard = new GameObject("Heard").AddComponent<Heard>();
		BBNotificationServer.instance.addObserver(heard.gameObject, "BBConfigDidUpdate");
		GameObject french = find("MainMenu/SettingsPanel/FrenchButton");
		french.SendMessage("OnClick");
		Assert.Contains("BBConfigDidUpdate", heard.names);
		Assert.Equal("fr", PlayerPrefs.GetString("au.com.privivel.language"));
		// The book name gains the language prefix.
		Assert.Equal("fr_SampleBook", BBGameController.instance.bookName);
		UnityHost.Frames(2);
		// Unity's overloaded == reports a destroyed object as null, and Assert.Null would not use
		// that overload.
		Assert.True(french == null);		// the menu was loaded again
		Assert.NotNull(find("MainMenu/SettingsPanel/FrenchButton"));
	}

	[Fact]
	public void TheBookCoverStartsTheBookOrTheRulesOrTheCreditsAndLeaves()
	{
		load("MainMenu");
		load("BookCover");
		find("Cover/StartButton").SendMessage("doTouchUp");
		// Three frames cover the level load that the button starts.
		UnityHost.Frames(3);
		Assert.Equal("GamePage", Application.loadedLevelName);
		// A new character from the cover starts at full Stamina 18, in section 1.
		Assert.Equal(18, character.inventoryItemQuantity("Stamina"));
		Assert.Equal("The road to the old keep runs between", texts()[0]);

		load("BookCover");
		find("Cover/RulesButton").SendMessage("doTouchUp");
		UnityHost.Frames(3);
		Assert.True(BBGameController.instance.nonGameBook);
		Assert.Equal("How to read this book: read each section,", texts()[0]);
		Assert.Null(find("Page/PageButtons/HealButton"));		// a game book's dialogs are gone
		find("Page/PageButtons/MainMenuButton").SendMessage("doTouchUp");
		UnityHost.Frames(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		load("BookCover");
		find("Cover/CreditsButton").SendMessage("doTouchUp");
		UnityHost.Frames(3);
		Assert.Equal("GamePage", Application.loadedLevelName);
		// The credits are shown as section 0 of the book.
		Assert.Equal(0, BBGameController.instance.section.sectionID);
		Assert.Equal("The Road to the Keep: a sample book for", texts()[0]);

		load("BookCover");
		find("Cover/WebsiteButton").SendMessage("OnClick");
		// The website button only records its URL through Application.openedURLs.
		Assert.Equal(new[] { "https://example.com/books" }, Application.openedURLs);
		find("Cover/BackButton").SendMessage("OnClick");
		UnityHost.Frames(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void PageChromeSlidesOnItsNotificationsAndSwipesAndTapsTurnPages()
	{
		page(1);
		GameObject bar = find("Page/PageButtons");
		find("Page/MenuButton").SendMessage("OnClick");
		UnityHost.RunFor(0.5f);
		// The menu button slides the bar to y -120; the hide button returns it to the origin.
		Assert.Equal(new Vector3(0, -120, 0), bar.transform.localPosition);
		find("Page/HideButtons").SendMessage("OnClick");
		UnityHost.RunFor(0.4f);
		Assert.Equal(Vector3.zero, bar.transform.localPosition);

		GameObject area = find("Page/TouchArea");
		UICamera.lastTouchPosition = new Vector2(600, 500);
		// A leftward drag of 100 from x 600 flips forward to page index 1.
		UICamera.Drag(area, new Vector2(-100, 0));
		Assert.Equal(1, layout.pageFlipper.pageIndex);
		// Each RunFor of 3.1 seconds lets a flip finish before the next input.
		UnityHost.RunFor(3.1f);
		// A tap on the right side (x 700) flips forward, a tap on the left (x 100) flips back, and
		// a tap near the middle (x 384) shows the bar.
		UICamera.Tap(area, new Vector2(700, 500));
		Assert.Equal(2, layout.pageFlipper.pageIndex);
		UnityHost.RunFor(3.1f);
		UICamera.Tap(area, new Vector2(100, 500));
		Assert.Equal(1, layout.pageFlipper.pageIndex);
		UnityHost.RunFor(3.1f);
		UICamera.Tap(area, new Vector2(384, 500));
		UnityHost.RunFor(0.5f);
		Assert.Equal(new Vector3(0, -120, 0), bar.transform.localPosition);

		GameObject tab = find("Page/StatusTab/Status");
		Assert.Equal(new Vector3(0, 150, 0), tab.transform.position);
		post("BBShowTabButtons");
		UnityHost.RunFor(0.6f);
		Assert.Equal(Vector3.zero, tab.transform.position);
		// The tab shows Stamina and Skill, one per line.
		Assert.Equal("Stamina: 18\nSkill: 10", tab.GetComponent<TextMesh>().text);
		Transform spinner = find("Page/LoadingSpinner").transform;
		float angle = spinner.localEulerAngles.z;
		UnityHost.RunFor(1f);		// ten degrees a second, clockwise
		// Clockwise lowers z by 10, which modulo 360 equals adding 350; for example, a start of 5
		// is expected to end at 355.
		Assert.Equal((angle + 350) % 360, spinner.localEulerAngles.z, 1);
	}

	[Fact]
	public void AnInlineImageZoomsToTheScreenWidthAndATapClosesIt()
	{
		// Section 7 holds an inline picture, which needs time to load.
		page(7);
		UnityHost.RunFor(0.5f);		// the picture loads
		BBInlineImage image = Object.FindObjectOfType<BBInlineImage>();
		BBBigImage big = find("Page/bigImage").GetComponent<BBBigImage>();
		Assert.False(big.imageCanvas.activeSelf);
		// With the temp config turning zooming off, the click leaves the big image hidden;
		// clearing the config allows the zoom.
		BBConfigManager.instance.addTempConfigEntries(new System.Collections.Hashtable { { "allow image zooming", "NO" } });
		image.SendMessage("OnClick");
		Assert.False(big.imageCanvas.activeSelf);
		BBConfigManager.instance.resetTempConfig();
		image.SendMessage("OnClick");
		Assert.True(big.blackFlag.activeSelf);
		Assert.Equal(Color.black, big.blackFlag.renderer.material.color);
		Assert.Equal("bridge", big.imageCanvas.renderer.material.mainTexture.name);
		// Worked numbers: for a 320 by 200 picture, the height would be 768 × 200 / 320 = 480.
		Assert.Equal(768, big.imageCanvas.transform.localScale.x);		// the screen's width, at the picture's aspect
		Assert.Equal(768 * image.finalHeight / image.finalWidth, big.imageCanvas.transform.localScale.y, 3);

		Input.mousePosition = new Vector3(384, 512, 0);
		// A press and release at the screen centre on separate frames closes both the picture and
		// the black backdrop.
		Input.PressMouse(0);
		UnityHost.Frame();
		Input.ReleaseMouse(0);
		UnityHost.Frame();
		Assert.False(big.imageCanvas.activeSelf);
		Assert.False(big.blackFlag.activeSelf);
	}

	[Fact]
	public void ATapAlsoReportedAsAMouseClickPressesAStandaloneButtonOnce()
	{
		load("MainMenu");
		GameObject button = new GameObject("Button");
		BBStandaloneButton tap = button.AddComponent<BBStandaloneButton>();
		// A culling mask of -1 covers all layers, so the button's raycast can hit its own
		// collider.
		tap.raycastCamera = BookboundScenes.mainCamera();
		tap.cullingMask = -1;
		button.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
		button.transform.position = new Vector3(0, 0, -1);		// before the menu's buttons
		Heard heard = button.AddComponent<Heard>();
		// One frame lets the new button start before any input arrives.
		UnityHost.Frame();

		Vector3 at = tap.raycastCamera.WorldToScreenPoint(button.transform.position);
		// The same release arrives both as an ended touch and as a mouse release at the same point
		// in one frame; the button must answer once.
		Input.touchList.Add(new Touch { position = at, phase = TouchPhase.Ended });
		Input.mousePosition = at;		// the device reports the finger as the mouse too
		Input.ReleaseMouse(0);
		UnityHost.Frame();
		Assert.Equal(new List<string> { "doTouchUp" }, heard.names);
	}

	[Fact]
	public void SpacersFillTheEmptyPageInTheSkinsPaperAndTallyMarksCountTheFoes()
	{
		page(9);
		MeshRenderer spacer = GameObject.Find("Spacer(Clone)").renderer as MeshRenderer;
		Assert.Equal("spacer", spacer.material.mainTexture.name);
		// The spacer fills the empty page below the last line: 400 wide and 156 high.
		Assert.Equal(new Vector3(400, 156, 1), spacer.transform.localScale);
		Assert.NotNull(spacer.transform.parent.GetComponent<BBMultiPassLayoutLine>());		// below the last line
		Assert.True(spacer.transform.localPosition.y < -156 / 2f);

		PlayerPrefs.SetInt("BBSkinMode", 1);
		// Switching the skin pref and posting the notification swaps the spacer and paper textures
		// and toggles the retro and normal objects.
		post("BBSkinDidChange");
		UnityHost.Frames(2);
		Assert.Equal("spacer retro", spacer.material.mainTexture.name);
		BBRetroTextureSupport skin = Object.FindObjectOfType<BBRetroTextureSupport>();
		Assert.Equal("paper retro", skin.materialsToChange[0].materialToChange.mainTexture.name);
		Assert.True(skin.retroObjects[0].activeSelf);
		Assert.False(skin.normalObjects[0].activeSelf);

		BBGameController.instance.changeSection(31);		// thirteen wolves
		// Reloading the page builds the tally from section 31: 5 + 5 + 3 = 13, with the two fives
		// stacked in one column and the three in the next.
		load("GamePage");
		List<string> marks = new List<string>();
		foreach (UISprite mark in find("Page/Inventory/TallyMarks").GetComponentsInChildren<UISprite>())
			marks.Add(mark.spriteName + " " + mark.transform.localPosition.x + "," + (mark.transform.localPosition.y + 0f) + " " + mark.transform.localScale.x);
		Assert.Equal(new[] { "mark5 0,0 16", "mark5 0,-30 16", "mark3 50,0 16" }, marks);

		character.pickupItemWithID("BodyCount", 1221);
		// The page is loaded again after the pickup so the tally is rebuilt.
		load("GamePage");
		marks.Clear();
		foreach (UISprite mark in find("Page/Inventory/TallyMarks").GetComponentsInChildren<UISprite>()) marks.Add(mark.spriteName);
		Assert.Equal(new[] { "mark500", "mark500", "mark50", "mark50", "mark5", "mark5", "mark5", "mark5" }, marks);		// as many as there are marks
	}

	[Fact]
	public void ALongPressOpensTheConsoleWhoseFactoryResetClearsPrefsAndDocuments()
	{
		page(1);
		BBGameController.instance.autoSave();
		GameObject corner = find("Page/ConsoleCorner");
		ConsoleOpener opener = Object.FindObjectOfType<ConsoleOpener>();
		corner.SendMessage("OnPress", true);
		UnityHost.RunFor(1f);
		// Releasing after one second is too short, and the wait after it shows the console stays
		// shut.
		corner.SendMessage("OnPress", false);		// too short
		UnityHost.RunFor(3f);
		Assert.False(opener.isOpen);
		corner.SendMessage("OnPress", true);
		// Held for 3.2 seconds without release, the press opens the console.
		UnityHost.RunFor(3.2f);
		Assert.True(opener.isOpen);

		ConsoleCommandParser parser = Object.FindObjectOfType<ConsoleCommandParser>();
		parser.parseCommand("fr");
		UnityHost.RunFor(0.3f);
		Assert.StartsWith("This will sandblast your install", popup.contentsLabel.text);
		// Declining leaves the documents folder untouched.
		press(1);		// no: nothing is lost
		Assert.NotEmpty(Directory.GetFiles(Application.persistentDataPath));
		// The notification reopens the console before the reset command.
		post("BBConsoleOpenNotification");
		UnityHost.Frame();
		Object.FindObjectOfType<ConsoleCommandParser>().parseCommand("reset");
		UnityHost.RunFor(0.3f);
		// Confirming clears the prefs and the documents, then sends the player to the Intro level.
		press(0);
		Assert.False(PlayerPrefs.HasKey("BBFontSize"));
		Assert.Empty(Directory.GetFiles(Application.persistentDataPath));
		UnityHost.Frames(2);
		Assert.Equal("Intro", Application.loadedLevelName);
	}

	[Fact]
	public void DeveloperToolsStayWithCheatsOnlyAndRunTheDiceTestWithItsSliders()
	{
		load("Intro");
		Assert.NotNull(find("IntroMovie"));
		PlayerPrefs.SetInt("BBSkipIntro", 1);
		// With BBSkipIntro set, the intro loads without its movie.
		load("Intro");
		Assert.Null(find("IntroMovie"));		// skipped once seen

		page(1);
		Assert.Null(find("Page/DeveloperTools"));
		// The tools appear only after cheats are on and the game page is loaded again.
		BBConfigManager.instance.cheatsOn = true;
		load("GamePage");
		UIPanel tools = find("Page/DeveloperTools").GetComponent<UIPanel>();
		// The buttons exist only after the debug button has been pressed.
		Assert.Null(find("Page/DeveloperTools/Buttons"));
		find("Page/DeveloperTools/DebugButton").SendMessage("OnClick");
		UnityHost.RunFor(1.1f);
		// After the debug button, the panel's clip range is expected at these values, a tick tock
		// line is logged and the debug overlay is present.
		Assert.Equal(new Vector4(0, -300, 400, 640), tools.clipRange);
		Assert.Contains(Debug.lines, l => l.StartsWith("tick tock"));
		Assert.NotNull(find("DebugOverlay(Clone)"));
		Assert.Null(find("Page/DeveloperTools/Prefabulator"));

		UILabel gravity = find("Page/DeveloperTools/Buttons/GravityInput").GetComponent<UILabel>();
		Assert.Equal("9.81", gravity.text);
		gravity.text = "20";
		// The typed value becomes the downward y of Physics.gravity.
		find("Page/DeveloperTools/Buttons/Gravity").SendMessage("doTouchUp");
		Assert.Equal(new Vector3(0, -20, 0), Physics.gravity);

		find("Page/DeveloperTools/Buttons/FactoryReset").SendMessage("OnClick");
		Assert.StartsWith("This will sandblast your install", popup.contentsLabel.text);
		// The tools' factory reset shows the same popup as the console; button 1 declines it.
		press(1);

		find("Page/DeveloperTools/Buttons/DiceTest").SendMessage("OnClick");
		UnityHost.Frame();
		BBDiceThrower thrower = Object.FindObjectOfType<BBDiceThrower>();
		UISlider force = find("Page/DeveloperTools/DiceTestPanel(Clone)/JostleForce").GetComponent<UISlider>();
		Assert.Equal("20", force.GetComponentInChildren<UILabel>().text);		// from the thrower, between 1 and 50
		force.sliderValue = 1f;
		// Worked numbers: a slider value of 1 gives 50, the top of the 1 to 50 range.
		Assert.Equal(50f, thrower.jostleForce);
		Assert.True(thrower.continueDiceTesting);		// the thrower tests until stopped (its throws are tested with the dice)
		find("Page/DeveloperTools/DiceTestPanel(Clone)/StopDiceTest").SendMessage("OnClick");
		Assert.False(thrower.continueDiceTesting);
		// After stopping, the dice camera is switched off and the panel is removed within a
		// second.
		UnityHost.RunFor(1f);
		Assert.False(thrower.diceCamera.enabled);
		Assert.Null(find("Page/DeveloperTools/DiceTestPanel(Clone)"));

		GameObject test = find("Page/DeveloperTools/Buttons/TestButton");
		Vector3 at = test.transform.localPosition;
		test.SendMessage("doTouchDown");
		UnityHost.RunFor(0.4f);
		// The test button sinks 4 units on touch down and returns on touch up, logging its own
		// line and a metric event.
		Assert.Equal(at + new Vector3(0, -4, 0), test.transform.localPosition);
		test.SendMessage("doTouchUp");
		UnityHost.RunFor(0.4f);
		Assert.Equal(at, test.transform.localPosition);
		Assert.Contains("touch UP!!", Debug.lines);
		Assert.Contains("Flurry: event button_metric value=test button", Debug.lines);
	}
}
