// The host's part of the scenes for what the player presses: the game page's
// inventory, page buttons, settings, zoomed image and developer tools, the book cover's buttons,
// the main menu's extras and languages; built in code like BookboundScenes' levels.
using UnityEngine;
using static BookboundScenes;

public static class ActionScenes
{
	// a button: a label showing its name, and the action its press starts
	public static T button<T>(GameObject parent, string name) where T : Component
	{
		// The host lists an object as a button only when an active child carries a label, so this
		// "Label" child is what makes the button show up, under its own name.
		GameObject go = child(parent, name);
		label(go, "Label").text = name;
		return go.AddComponent<T>();
	}

	// ---- the game page ----
	public static void gamePage(GameObject page, BBMasterLayout layout)
	{
		// The layout's imageManager and linkManager must already be set: the inline image prefab
		// and the link button prefab are read from them below.
		inventory(page);
		pageButtons(page);
		settings(page);
		bigImage(page);
		// Masked and non-masked inline images share one prefab, so this single bigifier reaches
		// every inline image made from it.
		GameObject inline = layout.imageManager.nonMaskedImagePrefab;
		inline.AddComponent<BBImageBigifier>().imageToBigify = inline.GetComponent<BBInlineImage>().imageRenderer.gameObject;
		developerTools(page);
		// a link button plays the sound of its link's type
		BBLinkButtonSoundAction sounds = layout.linkManager.arrowButtonPrefab.AddComponent<BBLinkButtonSoundAction>();
		sounds.linkSound = new AudioClip { name = "link" };
		sounds.combatSound = new AudioClip { name = "combat" };
		sounds.skillSound = new AudioClip { name = "skill" };
		sounds.rollSound = new AudioClip { name = "roll" };
		sounds.tradeSound = new AudioClip { name = "trade" };
		child(page, "LoadingSpinner").AddComponent<BBSpinner>();
		console();		// what the long press on the console corner opens
	}

	// the inventory: its button slides it in and refreshes it; labels show the character's values after the
	// late load; the items list stands in the first column, or the second in landscape; usable items are buttons
	static void inventory(GameObject page)
	{
		GameObject panel = child(page, "Inventory");
		GameObject first = child(panel, "Column1");
		GameObject second = child(panel, "Column2");
		// A null itemID leaves the component's own itemID as it is.
		stat<BBInventoryName>(first, "Name", null);
		stat<BBInventoryDisplayName>(first, "GoldName", "Gold");
		stat<BBInventoryItemQuantity>(first, "Gold", "Gold");
		// maxGameID names the item that holds the maximum; the stat shows against it.
		stat<BBInventoryStatWithMax>(first, "Stamina", "Stamina").maxGameID = "max_Stamina";
		stat<BBInventoryFFSkill>(first, "Skill", "Skill").maxGameID = "max_Skill";
		stat<BBInventoryHoHFear>(first, "Fear", null);
		stat<BBInventoryItemDamage>(first, "Damage", null);
		stat<BBInventoryItemDamageDice>(first, "DamageDice", null);
		itemList(first, false);
		itemList(second, true);

		// Usable items are the "healing" category; the list shows its label even when empty.
		BBInventoryUsable usable = child(first, "Usable").AddComponent<BBInventoryUsable>();
		usable.categories = new string[] { "healing" };
		usable.listLabel = label(usable.gameObject, "Empty");
		usable.showsWhenEmpty = true;
		usable.buttonPrefab = UnityHost.CreatePrefab("UseItemButton");
		// The one background sprite is both the image button's target and the use action's
		// background.
		UISprite background = child(usable.buttonPrefab, "Background").AddComponent<UISprite>();
		usable.buttonPrefab.AddComponent<UIImageButton>().target = background;
		BBUseItemAction use = usable.buttonPrefab.AddComponent<BBUseItemAction>();
		use.buttonBackground = background;
		use.valueLabel = label(usable.buttonPrefab, "Label");
		use.strikethrough = child(usable.buttonPrefab, "Strikethrough").AddComponent<UISprite>();

		// the foes defeated, as tally marks
		BBTallyMarkController tally = child(panel, "TallyMarks").AddComponent<BBTallyMarkController>();
		// Eight marks, each a sprite with its tally mark script.
		for (int i = 0; i < 8; i++)
			child(tally.gameObject, "Mark" + i).AddComponent<UISprite>().gameObject.AddComponent<BBTallyMark>();

		BBSlideInPanelAction slide = button<BBSlideInPanelAction>(page, "InventoryButton");
		GameObject inventoryButton = slide.gameObject;
		slide.panelToPop = panel;
		// The same distance serves both the one-column and the two-column layout.
		slide.slideOutDistance = slide.slideOutDistanceTwoColumn = new Vector3(0, 1200, 0);
		// The panel starts at minus the slide distance: -1200 + 1200 = 0.
		panel.transform.localPosition = new Vector3(0, -1200, 0);
		// The host also reads a panel below 0.01 scale as not up, so it prints nothing for it
		// here.
		panel.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);		// smashed while it is away
		BBInventoryUpdateAction update = inventoryButton.AddComponent<BBInventoryUpdateAction>();
		update.inventoryContainer = panel;
		update.inventoryColumns = new GameObject[] { first, second };
	}
	static T stat<T>(GameObject parent, string name, string itemID) where T : BBInventoryItemQuantity
	{
		T shown = label(parent, name).gameObject.AddComponent<T>();
		if (itemID != null) shown.itemID = itemID;
		return shown;
	}
	static void itemList(GameObject column, bool inDoubleColumn)
	{
		BBInventoryColumnActivator items = child(column, "Items").AddComponent<BBInventoryColumnActivator>();
		items.showsInDoubleColumn = inDoubleColumn;
		items.showsInSingleColumn = !inDoubleColumn;
		BBInventoryCategory list = child(items.gameObject, "Misc").AddComponent<BBInventoryCategory>();
		list.categories = new string[] { "misc" };
		list.showsWhenEmpty = true;
		label(list.gameObject, "List");
	}

	// the page's buttons: a bar that slides in and out, the player's dialogs on it (game books only),
	// the tweet button, the status tab, and the swipes and taps that turn pages
	static void pageButtons(GameObject page)
	{
		GameObject bar = child(page, "PageButtons");
		bar.AddComponent<BBButtonToggler>().movementDistance = new Vector3(0, -120, 0);
		button<BBHealMeButtonAction>(bar, "HealButton");
		button<BBAddBookmarkAction>(bar, "BookmarkButton");
		button<BBGoBackButton>(bar, "GoBackButton");
		button<BBRestartBookAction>(bar, "RestartButton");
		button<BBFreeChoiceButtonAction>(bar, "FreeChoiceButton");
		button<BBSaveGameAction>(bar, "SaveButton");
		// At this point the bar holds only the six dialog buttons; the main menu button comes
		// after, so it gets no BBNonGamebookDetector.
		foreach (Transform dialog in bar.transform) dialog.gameObject.AddComponent<BBNonGamebookDetector>();
		button<BBSceneLoadAction>(bar, "MainMenuButton").sceneToLoad = "MainMenu";
		button<BBHidePageButtonsAction>(page, "HideButtons");
		button<BBNotificationAction>(page, "MenuButton").notification = "BBTogglePageButtons";

		GameObject tweet = child(page, "TweetButton");
		tweet.AddComponent<BBTweetAction>();
		tweet.AddComponent<BBTwitterButtonToggler>().movementDistance = new Vector3(-150, 0, 0);

		BBTabSlider tabs = child(page, "StatusTab").AddComponent<BBTabSlider>();
		tabs.tabButton = text(tabs.gameObject, "Status", 1).gameObject;
		tabs.tabButton.AddComponent<BBWidgetStatus>();

		GameObject area = child(page, "TouchArea");
		area.AddComponent<BBSwipeNavigation>();
		// One recognizer per direction, all on the one touch area.
		foreach (SwipeDirection direction in new[] { SwipeDirection.SwipeLeft, SwipeDirection.SwipeRight, SwipeDirection.SwipeUp, SwipeDirection.SwipeDown })
		{
			BBSwipeRecognizer swipe = area.AddComponent<BBSwipeRecognizer>();
			swipe.detectionDirection = direction;
			// The message drops the enum name's first letter: "SwipeLeft" gives "s" + "wipeLeft" =
			// "swipeLeft".
			swipe.message = "s" + direction.ToString().Substring(1);
		}
		// Three bands across the full height: a quarter on the left, half in the middle, a quarter
		// on the right.
		tap(area, "tapLeft", 0f, 0.25f);
		tap(area, "tapCenter", 0.25f, 0.75f);
		tap(area, "tapRight", 0.75f, 1f);
	}
	static void tap(GameObject area, string message, float from, float to)
	{
		BBTapRecognizer tap = area.AddComponent<BBTapRecognizer>();
		tap.message = message;
		tap.normalizedMinimum = new Vector2(from, 0);
		tap.normalizedMaximum = new Vector2(to, 1);
	}

	// the settings: font size and style, the close button, a click sound; the retro skin swaps the paper
	static void settings(GameObject page)
	{
		GameObject panel = child(page, "SettingsPanel");
		BBFontSizeAdjustmentAction smaller = button<BBFontSizeAdjustmentAction>(panel, "FontSmaller");
		smaller.fontAdjustmentStep = -2;
		BBFontSizeAdjustmentAction larger = button<BBFontSizeAdjustmentAction>(panel, "FontLarger");
		larger.fontAdjustmentStep = 2;
		// Both font buttons step by 2 in opposite directions and show the size on one shared
		// label.
		smaller.fontSizeLabel = larger.fontSizeLabel = label(panel, "FontSize");
		BBFontStyleAdjustmentAction style = button<BBFontStyleAdjustmentAction>(panel, "FontStyle");
		style.fontStyleLabel = label(panel, "FontName");
		style.fontStyleLabel.gameObject.AddComponent<BBUILabelContent>();
		button<BBCloseSettingsWindowAction>(panel, "CloseSettings");
		button<BBPlaySoundAction>(panel, "ClickSound");
		child(panel, "Contents").AddComponent<BBUIDragReset>();
		BBSlideInPanelAction open = button<BBSlideInPanelAction>(page, "SettingsButton");
		open.panelToPop = panel;
		open.slideOutDistance = open.slideOutDistanceTwoColumn = new Vector3(-400, 0, 0);
		// The panel waits 600 to the right; its button slides it by -400.
		panel.transform.localPosition = new Vector3(600, 0, 0);

		BBRetroTextureSupport skin = child(page, "Skin").AddComponent<BBRetroTextureSupport>();
		BBRetroMaterialSet paper = new BBRetroMaterialSet { materialToChange = new Material { name = "paper" } };
		paper.normalTexture = new Texture2D(4, 4) { name = "paper" };
		paper.retroTexture = new Texture2D(4, 4) { name = "paper retro" };
		skin.materialsToChange = new BBRetroMaterialSet[] { paper };
		skin.normalObjects = new GameObject[] { child(skin.gameObject, "Frame") };
		skin.retroObjects = new GameObject[] { child(skin.gameObject, "RetroFrame") };
	}

	// the zoomed image, seen by a camera of its own away from the page: a black flag behind the picture;
	// a tap on the picture closes it
	public static void bigImage(GameObject parent)
	{
		GameObject big = child(parent, "bigImage");
		BBBigImage image = big.AddComponent<BBBigImage>();
		image.blackFlag = quad(big, "Flag");
		image.imageCanvas = quad(big, "Canvas");
		image.imageCanvas.AddComponent<BoxCollider>();
		BBStandaloneButton tap = image.imageCanvas.AddComponent<BBStandaloneButton>();
		tap.raycastCamera = child(big, "BigImageCamera").AddComponent<Camera>();
		// Half the screen height makes one world unit one pixel: 1024 high gives 512.
		tap.raycastCamera.orthographicSize = Screen.height / 2f;
		tap.raycastCamera.transform.localPosition = new Vector3(0, 0, -10);
		// -1 sets every bit, so the button casts against every layer.
		tap.cullingMask = -1;
		BBDelegateAction close = image.imageCanvas.AddComponent<BBDelegateAction>();
		close.delegateObject = big;
		// A tap on the picture calls "doCloseImage" on the zoomed image's own object.
		close.delegateAction = "doCloseImage";
		// 5000 up keeps it well clear of the page at the origin.
		big.transform.localPosition = new Vector3(0, 5000, 0);
	}

	// the developer tools, kept only when cheats are on: a long press opens the console, the debug button
	// opens the tools: the dice test and its sliders, gravity, factory reset
	static void developerTools(GameObject page)
	{
		GameObject tools = child(page, "DeveloperTools");
		tools.AddComponent<BBTesterCheat>();
		// The tools start clipped to a 100 by 40 range; openRange is the larger range the debug
		// button gives them.
		tools.AddComponent<UIPanel>().clipRange = new Vector4(0, 0, 100, 40);
		button<BBOpenConsole>(page, "ConsoleCorner");
		BBShowDebugAction debug = button<BBShowDebugAction>(tools, "DebugButton");
		debug.clippingPanel = tools.GetComponent<UIPanel>();
		debug.openRange = new Vector4(0, -300, 400, 640);
		GameObject buttons = child(tools, "Buttons");
		debug.objectsToActivate = new GameObject[] { buttons };
		buttons.AddComponent<BBStillAlive>();

		GameObject dicePanel = UnityHost.CreatePrefab("DiceTestPanel");
		// The stop button's parentHolder is the panel itself.
		button<BBStopDiceTestAction>(dicePanel, "StopDiceTest").parentHolder = dicePanel;
		slider<BBChangeJostleForceAction>(dicePanel, "JostleForce");
		slider<BBChangeJostleBounceAction>(dicePanel, "JostleBounce");
		slider<BBChangeJostleTorqueAction>(dicePanel, "JostleTorque");
		BBCreateNGUIPrefabAction diceTest = button<BBCreateNGUIPrefabAction>(buttons, "DiceTest");
		// The dice test panel is made from its prefab under the tools.
		diceTest.parent = tools;
		diceTest.prefab = dicePanel;
		diceTest.gameObject.AddComponent<BBRunDiceTestAction>();
		button<BBChangeGravityAction>(buttons, "Gravity").numberInput = label(buttons, "GravityInput");
		button<BBFactoryResetAction>(buttons, "FactoryReset");
		BBTestAction test = button<BBTestAction>(buttons, "TestButton");
		test.gameObject.AddComponent<BBMoveOnPress>().movementVector = new Vector3(0, -4, 0);
		test.gameObject.AddComponent<BBLogEventAction>().param = "test button";
		BBPrefabulator prefabulator = child(tools, "Prefabulator").AddComponent<BBPrefabulator>();
		prefabulator.prefabToFabulate = UnityHost.CreatePrefab("DebugOverlay");
	}
	static void slider<T>(GameObject panel, string name) where T : Component
	{
		GameObject go = child(panel, name);
		go.AddComponent<UISlider>();
		go.AddComponent<BBSliderWithValueLabel>().valueLabel = label(go, "Value");
		go.AddComponent<T>();
	}

	// ---- the book cover: start the book, read the rules, see the credits, back to the menu, the book's site ----
	public static void bookCover()
	{
		// The cover is built inactive and woken only after all its buttons are attached.
		GameObject cover = build("Cover", null);
		BBLoadBookAction start = button<BBLoadBookAction>(cover, "StartButton");
		start.sceneToLoad = "GamePage";
		start.bookPrefixKey = "gamebookPrefix";
		start.isGameBook = true;
		start.resetCharacter = true;
		button<BBLoadNonGameBookAction>(cover, "RulesButton");
		button<BBShowCreditsAction>(cover, "CreditsButton");
		button<BBSimpleSceneLoadAction>(cover, "BackButton").sceneToLoad = "MainMenu";
		button<BBLoadExternalURLAction>(cover, "WebsiteButton").url = "https://example.com/books";
		cover.SetActive(true);
	}

	// ---- the main menu: the extras popup, and the languages on the settings panel ----
	public static void mainMenu(GameObject menu)
	{
		// The extras button delegates its press to its own object, by the method name
		// "didPressButton".
		BBDelegateAction extras = button<BBExtrasButtonAction>(menu, "ExtrasButton").gameObject.AddComponent<BBDelegateAction>();
		extras.delegateObject = extras.gameObject;
		extras.delegateAction = "didPressButton";
		// Needs the settings panel that menuChrome adds; without it Find returns null and reading
		// gameObject throws.
		GameObject settings = menu.transform.Find("SettingsPanel").gameObject;
		button<BBChangeLanguageAction>(settings, "EnglishButton").language = BBLanguage.ENGLISH;
		button<BBChangeLanguageAction>(settings, "FrenchButton").language = BBLanguage.FRENCH;
	}

	// ---- the intro: its movie is skipped once the player has seen it ----
	public static void intro()
	{
		GameObject movie = build("IntroMovie", null);
		// The skip destroyer goes on the movie before it wakes.
		movie.AddComponent<BBSkipIntroDestroyer>();
		movie.SetActive(true);
	}
}
