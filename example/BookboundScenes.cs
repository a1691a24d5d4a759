// The host's part of the scenes: Unity's scenes and prefabs are not written, so the objects they
// would hold are built here in code, with the project's own components, and the levels are
// registered with the engine stand-in. The example and the tests both build their scenes here.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class BookboundScenes
{
	public static readonly string[] levels = { "Intro", "MainMenu", "BookCover", "GamePage" };

	// a new run of the player: saves and prefs under dataFolder, resources beside the program
	public static void start(string dataFolder)
	{
		UnityHost.Reset();
		Application.persistentDataPath = Path.Combine(dataFolder, "Documents");
		Directory.CreateDirectory(Application.persistentDataPath);
		Resources.folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		Screen.width = 768;
		Screen.height = 1024;
		UnityEngine.Random.seed = 1;
		UnityHost.levelNames.AddRange(levels);
		UnityHost.levelBuilders["Intro"] = buildIntro;
		UnityHost.levelBuilders["MainMenu"] = buildMainMenu;
		UnityHost.levelBuilders["BookCover"] = buildBookCover;
		UnityHost.levelBuilders["GamePage"] = buildGamePage;
	}

	// ---- helpers: an object is built inactive, then woken, as a scene's objects are ----
	public static GameObject build(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.parent = parent;
		return go;
	}
	public static GameObject child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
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
		prefab.GetComponent<BBFontController>().fontSetsLOW = fontSets("LOW ");
		prefab.GetComponent<BBFontController>().labelFont = new Font { name = "label", material = new Material() };
		prefab.AddComponent<BBOrientationController>();
		prefab.AddComponent<BBGameController>();
		prefab.AddComponent<BBAchievementController>();
		prefab.AddComponent<BBSceneLoadController>();
		prefab.AddComponent<BBAnimationHelper>();
		return prefab;
	}
	static BBFontSet[] fontSets(string prefix)
	{
		List<BBFontSet> sets = new List<BBFontSet>();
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
		panel.popupRoot.SetActive(false);

		GameObject button = UnityHost.CreatePrefab("PopupButton");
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
		achievement.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		achievement.SetActive(true);
	}

	// ---- levels ----
	static void buildIntro()
	{
		controllerCreator();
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
		menu.SetActive(true);
	}

	static void buildBookCover()
	{
		controllerCreator();
		popups();
	}

	static void buildGamePage()
	{
		controllerCreator();
		popups();
		gamePage();
	}

	// ---- the game page: the section laid out in lines on pages side by side, under the camera the flipper moves ----
	public static BBMasterLayout gamePage()
	{
		GameObject page = build("Page", null);
		Camera pageCamera = child(page, "PageCamera").AddComponent<Camera>();
		pageCamera.tag = "MainCamera";
		pageCamera.orthographicSize = Screen.height / 2f;
		pageCamera.transform.localPosition = new Vector3(0, 0, -500);

		// the master layout and the pools its lines and words come from
		BBMasterLayout layout = child(page, "MasterLayout").AddComponent<BBMasterLayout>();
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
		GameObject map = child(page, "MapPanel");
		map.AddComponent<BBMapYouAreHere>().token = child(map, "YouAreHere");
		GameObject fader = child(page, "SimpleFader");
		fader.AddComponent<MeshRenderer>();
		fader.AddComponent<BBSimpleFader>().myCamera = child(fader, "FaderCamera").AddComponent<Camera>();
		diceThrower(page);
		// the curtain that hides the page until it is laid out, and fades over it when a level loads
		GameObject curtain = child(page, "BBSceneLoader");
		BBSceneLoader loader = curtain.AddComponent<BBSceneLoader>();
		loader.objectsToFadeFirst = new UIWidget[] { curtain.AddComponent<UISprite>() };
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

	// the dice the roll links throw
	static void diceThrower(GameObject page)
	{
		BBDiceThrower thrower = child(page, "DiceThrower").AddComponent<BBDiceThrower>();
		thrower.diceCamera = child(thrower.gameObject, "DiceCamera").AddComponent<Camera>();
		thrower.retainerWall = child(thrower.gameObject, "RetainerWall");
		thrower.dicePrefab = UnityHost.CreatePrefab("Die");
		thrower.dicePrefab.AddComponent<BoxCollider>();
		thrower.dicePrefab.AddComponent<Rigidbody>();
		thrower.shadowPrefab = UnityHost.CreatePrefab("DieShadow");
	}
}
