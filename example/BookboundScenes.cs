// The host's part of the scenes: Unity's scenes and prefabs are not written, so the objects they
// would hold are built here in code, with the project's own components, and the levels are
// registered with the engine stand-in. The example and the tests both build their scenes here.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class BookboundScenes
{
	/// <summary>
	/// Registered with the engine in this order.
	/// </summary>
	public static readonly string[] levels = { "Intro", "MainMenu", "BookCover", "GamePage", "Gallery", "Achievements" };

	// a new run of the player: saves and prefs under dataFolder, resources beside the program
	public static void start(string dataFolder)
	{
		// The reset comes first, so nothing from an earlier run stays registered.
		UnityHost.Reset();
		Application.persistentDataPath = Path.Combine(dataFolder, "Documents");
		Directory.CreateDirectory(Application.persistentDataPath);
		Resources.folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		// A portrait screen, 768 by 1024.
		Screen.width = 768;
		Screen.height = 1024;
		// A fixed seed makes every run roll the same dice.
		UnityEngine.Random.seed = 1;
		UnityHost.levelNames.AddRange(levels);
		// Each builder is keyed by a level name from the list above.
		UnityHost.levelBuilders["Intro"] = buildIntro;
		UnityHost.levelBuilders["MainMenu"] = buildMainMenu;
		UnityHost.levelBuilders["BookCover"] = buildBookCover;
		UnityHost.levelBuilders["GamePage"] = buildGamePage;
		UnityHost.levelBuilders["Gallery"] = buildGallery;
		UnityHost.levelBuilders["Achievements"] = buildAchievements;
	}

	// ---- helpers: an object is built inactive, then woken, as a scene's objects are ----
	public static GameObject build(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// Components added while the object is inactive wait to wake until SetActive(true), as a
		// scene's objects do.
		go.SetActive(false);
		if (parent != null) go.transform.parent = parent;
		return go;
	}
	public static GameObject child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// A child takes its parent's active state; it is not deactivated itself.
		go.transform.parent = parent.transform;
		return go;
	}
	public static UILabel label(GameObject parent, string name)
	{
		return child(parent, name).AddComponent<UILabel>();
	}

	// ---- the scene-control prefab that BBControllerCreator instantiates ----
	public static GameObject sceneControlPrefab()
	{
		GameObject prefab = UnityHost.CreatePrefab("SceneControl");
		prefab.AddComponent<BBNotificationServer>();
		prefab.AddComponent<BBConfigManager>();
		prefab.AddComponent<BBFontController>().fontSets = fontSets("");
		// The low set carries the same fonts with "LOW " in front: "LOW serif bold".
		prefab.GetComponent<BBFontController>().fontSetsLOW = fontSets("LOW ");
		screenProfile(prefab);
		prefab.AddComponent<BBGameController>();
		prefab.AddComponent<BBAchievementController>();
		prefab.AddComponent<BBSceneLoadController>();
		prefab.AddComponent<BBAnimationHelper>();
		return prefab;
	}
	static BBFontSet[] fontSets(string prefix)
	{
		List<BBFontSet> sets = new List<BBFontSet>();
		// Two font keys, each in three styles.
		foreach (string key in new string[] { "serif", "sans" })
			sets.Add(new BBFontSet {
				fontKey = key,
				regular = new Font { name = prefix + key + " regular" },
				bold = new Font { name = prefix + key + " bold" },
				italic = new Font { name = prefix + key + " italic" }
			});
		return sets.ToArray();
	}

	// every scene starts with a controller creator, so a scene can be played on its own
	public static void controllerCreator()
	{
		GameObject go = build("ControllerCreator", null);
		go.AddComponent<BBControllerCreator>().sceneControlPrefab = sceneControlPrefab();
		go.GetComponent<BBControllerCreator>().supportedLanguages = new BBLanguage[] { BBLanguage.ENGLISH, BBLanguage.FRENCH };
		go.SetActive(true);
	}

	// ---- the shared popup ----
	public static BBUIPopupPanel popupPanel()
	{
		GameObject go = build("PopupPanel", null);
		BBUIPopupPanel panel = go.AddComponent<BBUIPopupPanel>();
		panel.popupRoot = child(go, "Popup");
		panel.contentsLabel = label(panel.popupRoot, "PopupText");
		panel.inputLabel = label(panel.popupRoot, "PopupInput");
		// The popup's root stays inactive until a popup is shown.
		panel.popupRoot.SetActive(false);

		GameObject button = UnityHost.CreatePrefab("PopupButton");
		// The collider gives each popup button a 200 by 60 area to press.
		button.AddComponent<BoxCollider>().size = new Vector3(200, 60, 1);
		button.AddComponent<BBPopupButtonAction>();
		label(button, "Label");
		panel.buttonPrefab = button;
		go.SetActive(true);
		return panel;
	}

	// the popups every scene has: the shared popup, the popper that animates popups, the achievement popup
	public static void popups()
	{
		popupPanel();
		GameObject popper = build("PopupPopper", null);
		popper.AddComponent<BBPopupper>();
		popper.SetActive(true);
		GameObject achievement = build("BBAchievementPopup", null);
		achievement.AddComponent<BBAchievementPopup>().achievementLabel = label(achievement, "Label");
		// It starts smashed to 0.001 scale, so the host reads it as not up until it grows.
		achievement.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		achievement.SetActive(true);
	}

	// the developer console: an opener in the scene, the console itself a prefab it instantiates
	public static ConsoleOpener console()
	{
		// The console is a prefab, so nothing of it exists until the opener instantiates it.
		GameObject prefab = UnityHost.CreatePrefab("Console");
		GameObject screen = child(prefab, "ConsoleScreen");
		screen.AddComponent<MeshRenderer>();
		ConsolePixelBuffer buffer = screen.AddComponent<ConsolePixelBuffer>();
		ConsoleCommandParser parser = screen.AddComponent<ConsoleCommandParser>();
		parser.stdout = buffer;
		ConsoleInputBuffer input = screen.AddComponent<ConsoleInputBuffer>();
		input.stdout = buffer;
		input.commandParser = parser;
		screen.AddComponent<StandardCommands>();
		screen.AddComponent<TestCommands>();
		screen.AddComponent<BBFactoryResetAction>();
		// The spinner is there but disabled.
		screen.AddComponent<CubeSpinner>().enabled = false;
		GameObject cameraObject = child(prefab, "ConsoleCamera");
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.transform.localPosition = new Vector3(0, 0, -10);
		screen.AddComponent<ConsoleSlider>().consoleCamera = camera;

		GameObject go = build("ConsoleOpener", null);
		ConsoleOpener opener = go.AddComponent<ConsoleOpener>();
		opener.consolePrefab = prefab;
		// An empty camera list, not null.
		opener.NGUICameras = new UICamera[0];
		go.SetActive(true);
		return opener;
	}

	// ---- timeline, faders, sound and input ----
	// the music and sound effects: the first scene holds them and they outlive it
	public static BBSoundFX soundFX()
	{
		GameObject go = build("SoundFX", null);
		BBSoundFX fx = go.AddComponent<BBSoundFX>();
		// Each clip's length is in seconds; the music runs 90 and 60.
		fx.buttonClick = sound("buttonClick", 0.2f);
		fx.pageFlip = sound("pageFlip", 0.4f);
		fx.theEnd = sound("theEnd", 2f);
		fx.trade = sound("trade", 0.5f);
		fx.fight = sound("fight", 0.5f);
		fx.roll = sound("roll", 0.8f);
		fx.combatHit = sound("combatHit", 0.3f);
		fx.backgroundMusic = sound("backgroundMusic", 90f);
		fx.battleMusic = sound("battleMusic", 60f);
		fx.musicSourceBackground = child(go, "BackgroundMusic").AddComponent<BBSoundFader>();
		fx.musicSourceCombat = child(go, "CombatMusic").AddComponent<BBSoundFader>();
		// Both music sources loop; the three plain sources do not.
		fx.musicSourceBackground.gameObject.AddComponent<AudioSource>().loop = true;
		fx.musicSourceCombat.gameObject.AddComponent<AudioSource>().loop = true;
		fx.sources = new AudioSource[] { child(go, "Source0").AddComponent<AudioSource>(), child(go, "Source1").AddComponent<AudioSource>(), child(go, "Source2").AddComponent<AudioSource>() };
		go.SetActive(true);
		return fx;
	}
	static AudioClip sound(string name, float seconds) { return new AudioClip { name = name, length = seconds }; }

	// the scene's load fader (found by name): widgets that cover the screen while a scene changes
	public static BBSceneLoader sceneLoader()
	{
		GameObject go = build("SceneLoader", null);
		BBSceneLoader loader = go.AddComponent<BBSceneLoader>();
		loader.objectsToFadeFirst = new UIWidget[] { child(go, "Backdrop").AddComponent<UISprite>() };
		loader.objectsToFadeSecond = new UIWidget[] { label(go, "Loading") };
		go.SetActive(true);
		return loader;
	}

	// a colour quad seen through a camera of its own: the fader, or the simple fader (found by name)
	public static BBFader fader()
	{
		GameObject go = faderQuad("Fader");
		// The fader's camera is the parent that faderQuad builds; waking the parent wakes the quad
		// with it.
		go.AddComponent<BBFader>().myCamera = go.transform.parent.camera;
		go.transform.parent.gameObject.SetActive(true);
		return go.GetComponent<BBFader>();
	}
	public static BBSimpleFader simpleFader()
	{
		GameObject go = faderQuad("SimpleFader");
		go.AddComponent<BBSimpleFader>().myCamera = go.transform.parent.camera;
		go.transform.parent.gameObject.SetActive(true);
		return go.GetComponent<BBSimpleFader>();
	}
	static GameObject faderQuad(string name)
	{
		GameObject cam = build(name + "Camera", null);
		cam.AddComponent<Camera>();
		GameObject go = child(cam, name);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	// the camera the touches and the map are seen through, and the touch controller
	public static Camera mainCamera()
	{
		GameObject go = build("Main Camera", null);
		// The tag makes Camera.main return this camera.
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		go.AddComponent<Camera>();
		go.SetActive(true);
		return go.camera;
	}
	public static BBTouchController touchController()
	{
		GameObject go = build("TouchController", null);
		// Camera.main is read now, so this needs a camera tagged MainCamera made first.
		go.AddComponent<BBTouchController>().cameras = new Camera[] { Camera.main };
		go.SetActive(true);
		return go.GetComponent<BBTouchController>();
	}

	// a cut-scene timeline: its clips are children placed along x at their trigger times
	public static BBTimelineController timeline()
	{
		GameObject go = build("Timeline", null);
		// Returned inactive; the caller wakes the timeline once its clips are placed.
		go.AddComponent<BBTimelineController>().playHead = child(go, "PlayHead");
		return go.GetComponent<BBTimelineController>();
	}
	public static T timelineClip<T>(BBTimelineController timeline, float at) where T : BBTimelineEvent
	{
		// Named after the clip's type, so clips of one type share a name.
		GameObject go = child(timeline.gameObject, typeof(T).Name);
		// x is the trigger time: a clip at 2.5 sits at x = 2.5.
		go.transform.localPosition = new Vector3(at, 0, 0);
		return go.AddComponent<T>();
	}

	// the zoomable map: a quad with its collider, cut into tiles
	public static BBZoomToucher zoomMap()
	{
		GameObject go = build("Map", null);
		go.AddComponent<MeshFilter>().mesh.name = "map";		// the map's quad
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "map" };
		// A flat 10 by 10 collider; the 2 by 2 scale makes it 20 by 20 in the world.
		go.AddComponent<BoxCollider>().size = new Vector3(10, 10, 0);
		go.transform.localScale = new Vector3(2, 2, 1);
		go.AddComponent<BBZoomSimple>();
		go.AddComponent<BBZoomToucher>();
		go.SetActive(true);
		return go.GetComponent<BBZoomToucher>();
	}

	// a quad drawn from the TexturePacker sheet, and the atlas manager that reads the sheet
	public static BBTexturePackerSprite packedSprite(string key)
	{
		// One atlas manager per scene, found by name; later sprites reuse it.
		if (GameObject.Find("TexturePackerAtlasManager") == null)
		{
			BBTexturePackerAtlasManager.TexturePackerData sheet = new BBTexturePackerAtlasManager.TexturePackerData();
			sheet.textFile = Resources.Load("Media/spriteSheet") as TextAsset;
			sheet.material = new Material { name = "spriteSheet" };
			// Made with new GameObject, so it is active at once and its sheet is set after it
			// wakes.
			new GameObject("TexturePackerAtlasManager").AddComponent<BBTexturePackerAtlasManager>().packerData = new[] { sheet };
		}
		GameObject go = build("Sprite", null);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BBTexturePackerSprite>().textureKey = key;
		go.SetActive(true);
		return go.GetComponent<BBTexturePackerSprite>();
	}

	// ---- screen-fitted objects, labels and panels (orientation and UI helpers) ----
	// the screen profile on the scene-control prefab, with its atlas set; the label fonts it picks among
	static void screenProfile(GameObject prefab)
	{
		BBAtlasSet menuAtlases = new BBAtlasSet();
		menuAtlases.referenceAtlas = UnityHost.CreatePrefab("MenuAtlas").AddComponent<UIAtlas>();
		menuAtlases.mediumRezAtlas = UnityHost.CreatePrefab("MenuAtlasSD").AddComponent<UIAtlas>();
		menuAtlases.highRezAtlas = UnityHost.CreatePrefab("MenuAtlasHD").AddComponent<UIAtlas>();
		// The menu's atlas set in its reference, medium and high resolutions.
		prefab.AddComponent<BBOrientationController>().atlasSets.Add(menuAtlases);
		prefab.GetComponent<BBFontController>().labelFont = new Font { name = "label", material = new Material() };
		prefab.GetComponent<BBFontController>().handwrittenFont = new Font { name = "handwritten", material = new Material() };
	}
	public static TextMesh text(GameObject parent, string name, float scale)
	{
		GameObject go = child(parent, name);
		go.transform.localScale = Vector3.one * scale;
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<TextMesh>();
	}
	// a text that shrinks to its width and shows the config text under key
	public static BBAutoSizeText configText(GameObject parent, string name, string key, int width)
	{
		// A null key gives the text no localized content.
		BBAutoSizeText sized = text(parent, name, 10).gameObject.AddComponent<BBAutoSizeText>();
		sized.width = width;
		if (key != null) sized.gameObject.AddComponent<BBLocalizedTextMesh>().key = key;
		return sized;
	}
	static GameObject menuButton(GameObject parent, string name, string key, int width)
	{
		GameObject button = child(parent, name);
		// The collider is as wide as the label and 40 high.
		button.AddComponent<BoxCollider>().size = new Vector3(width, 40, 1);
		button.AddComponent<BBMenuButtonLayoutController>().label = configText(button, "Label", key, width).gameObject;
		return button;
	}

	// the main menu's art, buttons and panels, placed for the screen on each orientation pass
	static void menuChrome(GameObject menu)
	{
		GameObject backdrop = child(menu, "Backdrop");
		backdrop.AddComponent<UITexture>().mainTexture = new Texture2D(1024, 1024);
		// The backdrop matches width in both orientations.
		backdrop.AddComponent<BBOrientationMainMenuBackdrop>().portraitMatchHeight = false;
		backdrop.GetComponent<BBOrientationMainMenuBackdrop>().landscapeMatchHeight = false;
		BBOrientationResolutionTexture art = backdrop.AddComponent<BBOrientationResolutionTexture>();
		art.lowRezTexture = new Texture2D(512, 512);
		art.standardRezTexture = new Texture2D(1024, 1024);
		art.highRezTexture = new Texture2D(2048, 2048);
		backdrop.AddComponent<BBRotationFrame>().zValue = 10;

		GameObject title = child(menu, "Title");
		BBOrientationLanguage titleArt = title.AddComponent<BBOrientationLanguage>();
		titleArt.sprite = title.AddComponent<UISprite>();
		titleArt.spriteKey_en = "title_en";
		titleArt.spriteKey_fr = "title_fr";
		BBOrientationMover titlePlace = title.AddComponent<BBOrientationMover>();
		// The portrait position serves tablets and other devices alike.
		titlePlace.portraitPosition = titlePlace.nonTabletPortraitPosition = new Vector3(0, 360, 0);
		titlePlace.landscapePosition = new Vector3(-260, 200, 0);
		titlePlace.wideLandscapePosition = new Vector3(-420, 200, 0);
		child(menu, "EnglishBanner").AddComponent<BBOrientationLanguageActivator>().activeLanguage = BBLanguage.ENGLISH;
		child(menu, "FrenchBanner").AddComponent<BBOrientationLanguageActivator>().activeLanguage = BBLanguage.FRENCH;
		// The rate button is only for the two mobile platforms.
		child(menu, "RateButton").AddComponent<BBPlatformSpecifcActivator>().platforms = new RuntimePlatform[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.Android };
		child(menu, "TabletExtras").AddComponent<BBOrientationTabletActivator>().activateWhenTablet = true;
		GameObject atlas = child(menu, "MenuAtlas");
		atlas.AddComponent<UIAtlas>();
		atlas.AddComponent<BBUIAtlasSwitcher>().sdAtlas = UnityHost.CreatePrefab("MenuAtlasSD").AddComponent<UIAtlas>();
		atlas.GetComponent<BBUIAtlasSwitcher>().hdAtlas = UnityHost.CreatePrefab("MenuAtlasHD").AddComponent<UIAtlas>();

		GameObject buttons = child(menu, "Buttons");
		buttons.AddComponent<BBOrientationScaler>().landscapeScale = new Vector3(0.75f, 0.75f, 1f);
		GameObject rules = menuButton(buttons, "RulesButton", "main menu rules", 200);
		rules.AddComponent<BBUIButtonOffset>().movement = new Vector3(0, -4, 0);
		rules.GetComponent<BBUIButtonOffset>().time = 0.1f;
		menuButton(buttons, "AchievementsButton", "main menu achievements", 100).AddComponent<BBSimpleSceneLoadAction>().sceneToLoad = "Achievements";
		// The divider sits at a quarter of the width.
		child(menu, "Divider").AddComponent<BBUISpacer>().normalizedXPosition = 0.25f;

		GameObject rulesPanel = child(menu, "RulesPanel");
		rulesPanel.AddComponent<BBUIPanelCrusher>().kidsToActivate = new GameObject[0];
		rules.AddComponent<BBPopupPanelAction>().panelToPop = rulesPanel;
		BBMultiLineText rulesText = text(rulesPanel, "RulesText", 10).gameObject.AddComponent<BBMultiLineText>();
		rulesText.width = 300;
		rulesText.gameObject.AddComponent<BBLocalizedTextMesh>().key = "main menu rules text";

		GameObject settings = child(menu, "SettingsPanel");
		GameObject settingsButton = child(menu, "SettingsButton");
		label(settingsButton, "Label").text = "SettingsButton";
		settingsButton.AddComponent<BBOrientationEdger>().edge = BBFrameEdge.NORTH_EAST;
		BBSlideInPanelAction slider = settingsButton.AddComponent<BBSlideInPanelAction>();
		slider.panelToPop = settings;
		slider.slideOutDistance = new Vector3(-400, 0, 0);
		// The panel slides farther in the two-column layout: -600 against -400.
		slider.slideOutDistanceTwoColumn = new Vector3(-600, 0, 0);
		GameObject heading = child(settings, "Title");
		heading.transform.localScale = new Vector3(40, 40, 1);
		heading.AddComponent<UILabel>();
		heading.AddComponent<BBUILabelContent>().stringKey = "settings title";
		heading.GetComponent<BBUILabelContent>().maxWidth = 150;
		GameObject retro = child(settings, "RetroCheckbox");
		retro.AddComponent<UICheckbox>();
		retro.AddComponent<BBUICheckboxToggle>().preferenceKey = "BBSkinMode";
		retro.GetComponent<BBUICheckboxToggle>().notification = "BBSkinDidChange";
		BBFontSizeControl fontSize = child(settings, "FontSize").AddComponent<BBFontSizeControl>();
		fontSize.sizeLabel = configText(fontSize.gameObject, "Size", null, 60);
		fontSize.nameLabel = configText(fontSize.gameObject, "Name", "settings font size", 200);
		// The font size control runs from 14 to 40.
		fontSize.minFontSize = 14;
		fontSize.maxFontSize = 40;
		child(settings, "Contents").AddComponent<BBUIDragReset>();
		// The settings panel waits 600 to the right.
		settings.transform.localPosition = new Vector3(600, 0, 0);

		child(menu, "RetroFrame").AddComponent<BBOrientationSkin>();
		child(menu, "Splash").AddComponent<BBOrientationHider>();
		GameObject gallery = child(menu, "Gallery");
		BBOrientationTable table = gallery.AddComponent<BBOrientationTable>();
		// The gallery table fills the screen in each orientation, 768 by 1024 or 1024 by 768, with
		// 200 by 200 cells.
		table.portraitBounds = new Bounds(Vector3.zero, new Vector3(768, 1024, 0));
		table.landscapeBounds = new Bounds(Vector3.zero, new Vector3(1024, 768, 0));
		table.portraitCellSize = table.landscapeCellSize = new Vector2(200, 200);
		for (int i = 0; i < 5; i++)
			child(gallery, "Thumb" + i).AddComponent<BBGallerySlightRotation>();
		Camera camera = child(menu, "MenuCamera").AddComponent<Camera>();
		// 512 is half the 1024 screen height.
		camera.orthographicSize = 512;
		GameObject version = child(menu, "VersionLabel");
		version.AddComponent<BBUILableBottomEdgeOfScreen>().renderingCamera = camera;
	}

	// the character sheet of the inventory screens: weapon, gold, an item icon and a stat box
	public static GameObject characterSheet()
	{
		GameObject sheet = build("CharacterSheet", null);
		BBPanelSlider slider = sheet.AddComponent<BBPanelSlider>();
		slider.startPosition = new Vector3(0, -1200, 0);
		slider.linearSlide = true;
		sheet.AddComponent<BBUIPanelCrusher>().kidsToActivate = new GameObject[0];
		BBAutoSizeText weapon = configText(sheet, "BestWeapon", null, 300);
		weapon.gameObject.AddComponent<BBBestDamageItemName>().theText = weapon;
		BBCharacterItemCount gold = text(sheet, "GoldCount", 12).gameObject.AddComponent<BBCharacterItemCount>();
		gold.theMesh = gold.GetComponent<TextMesh>();
		gold.gameID = "Gold";
		GameObject sword = child(sheet, "SwordIcon");
		sword.AddComponent<UISprite>().spriteName = "sword";
		sword.AddComponent<BBUIInventoryItemActivator>().gameID = "Sword";
		BBValueBox box = child(sheet, "SkillBox").AddComponent<BBValueBox>();
		box.top = child(box.gameObject, "Top");
		box.bottom = child(box.gameObject, "Bottom");
		box.left = child(box.gameObject, "Left");
		box.right = child(box.gameObject, "Right");
		// At this point the box holds only its four edges, so each edge alone gets a renderer.
		foreach (Transform line in box.transform) line.gameObject.AddComponent<MeshRenderer>();
		box.boxColor = Color.red;
		sheet.SetActive(true);
		return sheet;
	}

	// a popup shown by its own camera, zoomed in and out, over a backing panel that closes with it
	public static BBPopupPopper framePopup()
	{
		GameObject backing = build("BackingPanel", null);
		backing.AddComponent<BBBackingPanel>();
		backing.SetActive(true);
		GameObject frame = build("FrameCamera", null);
		BBPopupPopper popper = frame.AddComponent<BBPopupPopper>();
		popper.cameraToPop = frame.AddComponent<Camera>();
		// The popup's camera fills the middle of the screen, inset 10% on each side.
		popper.cameraToPop.rect = new Rect(0.1f, 0.1f, 0.8f, 0.8f);
		popper.popupAtStart = true;
		frame.SetActive(true);
		return popper;
	}

	// the page dots under the page: one marker made at start, more made from the prefab as pages need
	public static BBPageMarkerController pageMarkers(Transform parent)
	{
		GameObject go = build("PageMarkers", parent);
		GameObject dot = UnityHost.CreatePrefab("PageMarker");
		dot.transform.localScale = new Vector3(16, 16, 1);
		dot.AddComponent<UISprite>().spriteName = "page_dot";
		dot.AddComponent<BBPageMarker>();
		BBPageMarkerController markers = go.AddComponent<BBPageMarkerController>();
		markers.markerPrefab = dot;
		GameObject center = child(go, "CenterMarker");
		// The center marker matches the prefab dot's 16 by 16 scale.
		center.transform.localScale = dot.transform.localScale;
		center.AddComponent<UISprite>().spriteName = "page_dot";
		markers.centerMarker = center.AddComponent<BBPageMarker>();
		go.SetActive(true);
		return markers;
	}

	// ---- levels ----
	static void buildIntro()
	{
		controllerCreator();
		// The intro alone holds the sound effects, which outlast it.
		soundFX();
		ActionScenes.intro();
	}

	static void buildMainMenu()
	{
		controllerCreator();
		popups();
		GameObject menu = build("MainMenu", null);
		GameObject continueButton = child(menu, "ContinueButton");
		continueButton.AddComponent<BoxCollider>().size = new Vector3(300, 80, 1);
		continueButton.AddComponent<BBCheckPlayerStateAction>();
		label(continueButton, "Label").text = "Continue";
		menuChrome(menu);
		// The menu's chrome, settings panel included, must exist before the main menu's actions
		// are added.
		ActionScenes.mainMenu(menu);
		menu.SetActive(true);
		PlatformScenes.cloudDownload(null);		// off unless the config allows cloud downloads
	}

	static void buildBookCover()
	{
		controllerCreator();
		popups();
		ActionScenes.bookCover();
	}

	static void buildGamePage()
	{
		controllerCreator();
		popups();
		gamePage();
	}

	// the achievement wall: the first button shows the treasure, the others the rest in the config's order
	static void buildAchievements()
	{
		controllerCreator();
		popups();
		GameObject wall = build("AchievementWall", null);
		wall.AddComponent<BBAchievementViewController>();
		// One button per ID, all named "AchievementButton"; the first alone is given the treasure.
		foreach (string id in new[] { "ACH_Treasure", "", "", "" })
		{
			BBAchievementButton button = child(wall, "AchievementButton").AddComponent<BBAchievementButton>();
			button.achievementID = id;
			button.mySprite = child(button.gameObject, "Sprite").AddComponent<UISprite>();
			button.myLabel = label(button.gameObject, "Label");
		}
		ActionScenes.button<BBSimpleSceneLoadAction>(wall, "BackButton").sceneToLoad = "MainMenu";
		wall.SetActive(true);
	}

	// the art gallery: the pictures seen and the cover gained show big; a button shows the bridge full screen
	static void buildGallery()
	{
		controllerCreator();
		popups();
		GameObject gallery = build("Gallery", null);
		gallery.AddComponent<BBArtGalleryViewController>();
		BBBotZArtGalleryButton art = child(gallery, "Bridge").AddComponent<BBBotZArtGalleryButton>();
		art.achievementID = "IMG_Bridge";
		art.mySprite = child(art.gameObject, "Sprite").AddComponent<UISprite>();
		art.label = label(art.gameObject, "Label");
		BBGalleryCoverButton cover = child(gallery, "Cover").AddComponent<BBGalleryCoverButton>();
		cover.achievementID = "ACH_Treasure";
		cover.mySprite = child(cover.gameObject, "Sprite").AddComponent<UISprite>();
		cover.forceBigTexture = new Texture2D(64, 96) { name = "cover" };
		label(cover.gameObject, "Label").text = "Cover";
		ActionScenes.button<BBSimpleSceneLoadAction>(gallery, "BackButton").sceneToLoad = "MainMenu";
		GameObject big = build("ImageView", null);
		// The zoomed image goes under ImageView here, not under a page.
		ActionScenes.bigImage(big);
		big.SetActive(true);

		// the bridge full screen: a prefab made on a tap, as its faders keep what holds them past a level load
		GameObject full = UnityHost.CreatePrefab("FullScreenImage");
		BBCreateNGUIPrefabAction fullScreen = ActionScenes.button<BBCreateNGUIPrefabAction>(gallery, "FullScreenButton");
		fullScreen.prefab = full;
		BBFullScreenImage fullImage = full.AddComponent<BBFullScreenImage>();
		// The image shows as soon as the prefab is made.
		fullImage.showOnStart = true;
		fullImage.imageName = "bridge";
		fullImage.image = child(full, "Image").AddComponent<BBInlineImage>();
		fullImage.image.gameObject.AddComponent<BoxCollider>();
		fullImage.image.imageRenderer = quad(fullImage.image.gameObject, "Picture").renderer;
		fullImage.image.listedImageSize = new Vector2(320, 200);
		fullImage.blackBackdrop = quad(full, "Backdrop").AddComponent<BBFader>();
		fullImage.imageFader = quad(full, "Fader").AddComponent<BBFader>();
		gallery.SetActive(true);
	}

	// ---- the game page: the section laid out in lines on pages side by side, under the camera the flipper moves ----
	public static BBMasterLayout gamePage()
	{
		GameObject page = build("Page", null);
		Camera pageCamera = child(page, "PageCamera").AddComponent<Camera>();
		// The page camera takes the MainCamera tag, so Camera.main is this camera on the game
		// page.
		pageCamera.tag = "MainCamera";
		// Half the screen height: 512 for 1024.
		pageCamera.orthographicSize = Screen.height / 2f;
		pageCamera.transform.localPosition = new Vector3(0, 0, -500);

		// the master layout and the pools its lines and words come from
		BBMasterLayout layout = child(page, "MasterLayout").AddComponent<BBMasterLayout>();
		// The master layout is also tagged, so it can be found by tag.
		layout.tag = "masterLayout";
		GameObject master = layout.gameObject;
		BBLinePool lines = child(master, "LinePool").AddComponent<BBLinePool>();
		lines.itemPrefab = UnityHost.CreatePrefab("Line");
		lines.itemPrefab.AddComponent<BBMultiPassLayoutLine>();
		lines.itemPrefab.AddComponent<BBMultipassLineFader>();
		lines.placeholderPageLeftSide = quad(lines.gameObject, "BlankPageLeft");
		lines.placeholderPageRightSide = quad(lines.gameObject, "BlankPageRight");
		GameObject word = UnityHost.CreatePrefab("Word");
		word.AddComponent<MeshRenderer>();
		word.AddComponent<TextMesh>();
		word.AddComponent<BBLayoutWord>();
		child(master, "WordPool").AddComponent<BBWordPool>().wordPrefab = word;

		// the link buttons, the inline images and the spacers in empty page space
		layout.linkManager = child(master, "LinkManager").AddComponent<BBLayoutLinkManager>();
		layout.linkManager.arrowButtonPrefab = linkButtonPrefab();
		layout.imageManager = child(master, "ImageManager").AddComponent<BBLayoutImageManager>();
		// One prefab serves masked and non-masked images alike.
		layout.imageManager.nonMaskedImagePrefab = layout.imageManager.maskedImagePrefab = inlineImagePrefab();
		BBSpacerController spacers = child(master, "Spacers").AddComponent<BBSpacerController>();
		spacers.spacerPrefab = UnityHost.CreatePrefab("Spacer");
		spacers.spacerPrefab.AddComponent<MeshRenderer>();
		spacers.spacerTextures = new Texture2D[] { new Texture2D(4, 4) { name = "spacer" } };
		spacers.altSpacerTextures = new Texture2D[] { new Texture2D(4, 4) { name = "spacer retro" } };

		// the page turner and the page's chrome, map, fader and dice
		layout.pageFlipper = pageFlipper(page, pageCamera, layout);
		label(page, "PageNumber").gameObject.AddComponent<BBPageNumberDisplay>();
		portraitHeader(page);
		ActionScenes.gamePage(page, layout);
		PlatformScenes.debugEditor();
		GameObject map = child(page, "MapPanel");
		map.AddComponent<BBMapYouAreHere>().token = child(map, "YouAreHere");
		GameObject fader = child(page, "SimpleFader");
		fader.AddComponent<MeshRenderer>();
		fader.AddComponent<BBSimpleFader>().myCamera = child(fader, "FaderCamera").AddComponent<Camera>();
		diceThrower(page);
		combatSheets(page);
		// the curtain that hides the page until it is laid out, and fades over it when a level loads
		GameObject curtain = child(page, "BBSceneLoader");
		BBSceneLoader loader = curtain.AddComponent<BBSceneLoader>();
		loader.objectsToFadeFirst = new UIWidget[] { curtain.AddComponent<UISprite>() };
		// An empty second set, not null.
		loader.objectsToFadeSecond = new UIWidget[0];
		page.SetActive(true);
		return layout;
	}

	// a child with a mesh (a unit quad) and a renderer: a picture, a blank page, a fader
	public static GameObject quad(GameObject parent, string name)
	{
		GameObject go = child(parent, name);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		return go;
	}

	// a link's button: its sprite shows the link's type, a click follows the link
	static GameObject linkButtonPrefab()
	{
		GameObject button = UnityHost.CreatePrefab("LinkButton");
		UISprite sprite = child(button, "Sprite").AddComponent<UISprite>();
		button.AddComponent<BoxCollider>();
		button.AddComponent<UIImageButton>().target = sprite;
		// BBLayoutImage is what the host takes for a link button; isWord false keeps it from
		// counting as a word.
		button.AddComponent<BBLayoutImage>().isWord = false;
		button.AddComponent<BBStoryLinkAction>();
		button.AddComponent<BBMultipassImageFader>().widgets = new UIWidget[] { sprite };
		return button;
	}

	// an image between the lines: the picture is a child quad, the image fades with the lines
	static GameObject inlineImagePrefab()
	{
		GameObject image = UnityHost.CreatePrefab("InlineImage");
		GameObject picture = quad(image, "Picture");
		image.AddComponent<BoxCollider>();
		// The renderer is the child picture's, not the prefab's own.
		image.AddComponent<BBInlineImage>().imageRenderer = picture.renderer;
		image.AddComponent<BBMultipassLineFader>();
		return image;
	}

	// the flipper moves the page camera; the overlay (camera, playhead, corner) animates the turn; the dots show the page
	static BBPageFlipper pageFlipper(GameObject page, Camera pageCamera, BBMasterLayout layout)
	{
		BBPageFlipper flipper = child(page, "PageFlipper").AddComponent<BBPageFlipper>();
		flipper.pageCamera = pageCamera;
		flipper.masterLayout = layout;
		flipper.overlayObject = child(page, "PageOverlay");
		flipper.overlayCamera = child(flipper.overlayObject, "OverlayCamera").AddComponent<Camera>();
		flipper.overlayPlayhead = child(flipper.overlayObject, "Playhead").AddComponent<BBPageFlipPlayhead>();
		flipper.overlayPlayhead.overlayCamera = flipper.overlayCamera.gameObject.AddComponent<BBPageFlipOverlayCamera>();
		flipper.overlayPlayhead.cornerMover = child(flipper.overlayObject, "CornerMover").AddComponent<BBPageFlipCornerMover>();

		flipper.markerController = child(page, "PageMarkers").AddComponent<BBPageMarkerController>();
		flipper.markerController.markerPrefab = UnityHost.CreatePrefab("PageMarker");
		flipper.markerController.markerPrefab.AddComponent<UISprite>();
		flipper.markerController.markerPrefab.AddComponent<BBPageMarker>();
		GameObject center = child(flipper.markerController.gameObject, "CenterMarker");
		center.AddComponent<UISprite>();
		flipper.markerController.centerMarker = center.AddComponent<BBPageMarker>();
		return flipper;
	}

	// in portrait the header shows the book's title and the section's in turn
	static void portraitHeader(GameObject page)
	{
		BBPortraitHeader header = child(page, "Header").AddComponent<BBPortraitHeader>();
		GameObject title = child(header.gameObject, "Title");
		title.AddComponent<MeshRenderer>();
		title.AddComponent<TextMesh>().font = new Font { name = "label", material = new Material() };
		header.titleHeader = title.AddComponent<BBConfigTextMesh>();
		header.titleHeader.configKey = "book title";
		header.titleHeader.maxWidth = 600;
		GameObject section = child(header.gameObject, "SectionHeader");
		section.AddComponent<MeshRenderer>();
		header.sectionHeader = section.AddComponent<TextMesh>();
	}

	// the dice the roll links and the fights throw: six dice made from the prefab, each with a shadow and
	// its two skins; the wall behind them slides while they roll
	static void diceThrower(GameObject page)
	{
		BBDiceThrower thrower = child(page, "DiceThrower").AddComponent<BBDiceThrower>();
		thrower.gameObject.AddComponent<AudioSource>();
		thrower.diceCamera = child(thrower.gameObject, "DiceCamera").AddComponent<Camera>();
		thrower.retainerWall = child(thrower.gameObject, "RetainerWall");
		child(thrower.gameObject, "DiceWall").AddComponent<BBDiceWall>();
		thrower.dicePrefab = UnityHost.CreatePrefab("Die");
		GameObject normal = child(thrower.dicePrefab, "Normal"), retro = child(thrower.dicePrefab, "Retro");
		// Both skins start inactive.
		foreach (GameObject skin in new[] { normal, retro }) { skin.AddComponent<MeshRenderer>(); skin.SetActive(false); }
		thrower.dicePrefab.AddComponent<BoxCollider>();
		thrower.dicePrefab.AddComponent<Rigidbody>();
		thrower.dicePrefab.AddComponent<AudioSource>();
		BBDie die = thrower.dicePrefab.AddComponent<BBDie>();
		die.normalDiceObject = normal;
		die.retroDiceObject = retro;
		thrower.shadowPrefab = UnityHost.CreatePrefab("DieShadow");
		thrower.shadowPrefab.AddComponent<MeshRenderer>();
	}

	// ---- the fights: a sheet for each kind, found by its tag (a combat link may name the tag) ----
	static void combatSheets(GameObject page)
	{
		child(page, "ScreenShotController").AddComponent<BBScreenShotController>();
		wire(sheet<BBFFCombatController>(page, "FFCombatSheet", "combatController"));
		wire(sheet<BBFFHoHDemonCombat>(page, "HoHCombatSheet", "hohCombatController"));
		// The sheets must exist before Find looks them up; only these two get the plain sheet
		// slider.
		foreach (string name in new[] { "FFCombatSheet", "HoHCombatSheet" }) page.transform.Find(name).gameObject.AddComponent<BBCombatSheetSlider>();

		BBZombatController zombat = sheet<BBZombatController>(page, "ZombatSheet", "zombatController");
		BBZombatZombiesController zombies = child(zombat.gameObject, "Zombies").AddComponent<BBZombatZombiesController>();
		zombies.zombieSpacing = new Vector2(60, 80);
		zombies.notificationDelegate = zombat.gameObject;
		// Twelve plain zombies; kong and yurr one each, with their special keys.
		zombies.zombieParent = zombieParent(zombies.gameObject, "ZombieRows", 12, null);
		zombies.kongZombieParent = zombieParent(zombies.gameObject, "Kong", 1, "kong");
		zombies.yurrZombieParent = zombieParent(zombies.gameObject, "Yurr", 1, "yurr");
		zombat.zombiesController = zombies;
		// Set before wire, so wire leaves zombiesController as it is.
		zombat.gameObject.AddComponent<BBZombatSheetSlider>().zombiesController = zombies;
		wire(zombat);
		// concussedSprite exists only once wire has filled it.
		zombat.concussedSprite.AddComponent<BBAlphaPulse>();

		GACombatController ga = sheet<GACombatController>(page, "GACombatSheet", "gaCombatController");
		ga.gameObject.AddComponent<GACombatSheetSlider>();
		wire(ga);
		// the player's place and the hound's: they swap when the hound fights in front
		ga.player.transform.localPosition = new Vector3(-200, 60, 0);
		ga.proxy.transform.localPosition = new Vector3(-200, -60, 0);
	}
	static T sheet<T>(GameObject page, string name, string tag) where T : MonoBehaviour
	{
		GameObject go = child(page, name);
		go.tag = tag;
		go.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);		// smashed between fights, as its slider leaves it
		return go.AddComponent<T>();
	}
	static GameObject zombieParent(GameObject parent, string name, int count, string specialKey)
	{
		GameObject go = child(parent, name);
		for (int i = 0; i < count; i++)
		{
			GameObject zombie = child(go, "Zombie" + i);
			zombie.AddComponent<UISprite>();
			zombie.AddComponent<BBZombatZombieImage>().specialKey = specialKey;
			// The dead key is the special key plus "_dead": "kong" gives "kong_dead"; a plain
			// zombie keeps null.
			zombie.GetComponent<BBZombatZombieImage>().specialDeadKey = specialKey == null ? null : specialKey + "_dead";
		}
		return go;
	}

	// the parts a sheet's script names, as the scene wires them: each a child named after its field, a label
	// (that takes its content), a mark or a sprite, a die on show, or a part with a script of its own (six of
	// each in a row), wired the same way
	static void wire(MonoBehaviour owner)
	{
		foreach (System.Reflection.FieldInfo field in owner.GetType().GetFields())
		{
			// Fields already set are kept, so anything given before wire stays as it is.
			if (field.GetValue(owner) != null) continue;
			Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
			// Only GameObject and Component fields, or arrays of them, are filled.
			if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) continue;
			if (!field.FieldType.IsArray) { field.SetValue(owner, part(owner.gameObject, field.Name, type)); continue; }
			// Every array field gets six parts, named after the field with an index from 0 to 5.
			Array row = Array.CreateInstance(type, 6);
			for (int i = 0; i < row.Length; i++) row.SetValue(part(owner.gameObject, field.Name + i, type), i);
			field.SetValue(owner, row);
		}
	}
	static object part(GameObject parent, string name, Type type)
	{
		if (type == typeof(BBDieViewer)) return dieViewer(parent, name);
		GameObject go = child(parent, name);
		// A label field gets both a UILabel and a label content, and is handed the one its type
		// asks for.
		if (type == typeof(UILabel) || type == typeof(BBUILabelContent))
		{
			UILabel text = go.AddComponent<UILabel>();
			BBUILabelContent content = go.AddComponent<BBUILabelContent>();
			return type == typeof(UILabel) ? (object)text : content;
		}
		// Every other part carries a sprite, even one whose field is a script.
		UISprite sprite = go.AddComponent<UISprite>();
		if (type == typeof(GameObject)) return go;
		if (type == typeof(UISprite)) return sprite;
		Component script = go.AddComponent(type);
		// A part's own script is wired in turn, so its parts are children of the part.
		if (script is MonoBehaviour) wire((MonoBehaviour)script);
		return script;
	}

	// a die on a combat sheet: its model turns to the rotation that shows each face (as the thrower reads them)
	static readonly Vector3[] dieFaces = { new Vector3(0, 0, 0), new Vector3(0, 0, 90), new Vector3(270, 0, 0), new Vector3(90, 0, 0), new Vector3(0, 0, 270), new Vector3(180, 0, 0) };
	static BBDieViewer dieViewer(GameObject parent, string name)
	{
		BBDieViewer viewer = child(parent, name).AddComponent<BBDieViewer>();
		viewer.model = child(viewer.gameObject, "Model");
		viewer.model.AddComponent<MeshRenderer>();
		// Every die viewer shares the one rotations array.
		viewer.rotations = dieFaces;
		return viewer;
	}
}
