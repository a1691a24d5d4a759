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

	// the developer console: an opener in the scene, the console itself a prefab it instantiates
	public static ConsoleOpener console()
	{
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
		screen.AddComponent<CubeSpinner>().enabled = false;
		GameObject cameraObject = child(prefab, "ConsoleCamera");
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.transform.localPosition = new Vector3(0, 0, -10);
		screen.AddComponent<ConsoleSlider>().consoleCamera = camera;

		GameObject go = build("ConsoleOpener", null);
		ConsoleOpener opener = go.AddComponent<ConsoleOpener>();
		opener.consolePrefab = prefab;
		opener.NGUICameras = new UICamera[0];
		go.SetActive(true);
		return opener;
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
	}
}
