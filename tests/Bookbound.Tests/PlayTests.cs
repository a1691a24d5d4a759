/*
 * Plays the game through the game controller and its save controller and checks what ends up in
 * the documents folder, in PlayerPrefs and in the loaded scene. play() starts each game and
 * changeSection moves the character. Autosaves and bookmarks write files under the documents
 * directory, and a new BBSaveGamesController reads them back as a fresh run would.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayTests : BookboundTest
{
	/// <summary>
	/// save files are found by appending their names straight to this path
	/// </summary>
	static string docs { get { return BBSystemHelper.documentsDirectory(); } }

	[Fact]
	public void TurningToMinusOneKillsThePlayerAndAutosaves()
	{
		play();
		BBGameController.instance.changeSection(2);
		// section -1 kills the player and autosaves: the asserts find the autosave's files and a
		// saved character, dead, in section 2
		BBGameController.instance.changeSection(-1);

		Assert.True(BBGameController.instance.deadPlayer());
		Assert.True(File.Exists(docs + "savegames_BBAutosaveBookmarkNameKey"));
		Assert.True(File.Exists(docs + "savegames_BBAutosaveBookmarkStep_2"));
		Assert.True(File.Exists(docs + "allItemsWithCounts"));
		BBCharacter saved = BBGameController.instance.saveGameController.loadAutosavedCharacter();
		Assert.True(saved.isDead());
		Assert.Equal(2, saved.currentSectionID);
		Assert.Equal("120,340", saved.mapPosition);		// where section 1 put the player
	}

	[Fact]
	public void GoingBackOneStepRestoresThePreviousStepsInventory()
	{
		play();
		// an autosave in section 1 comes first, so there is a step to go back to
		BBGameController.instance.autoSave();
		BBGameController.instance.changeSection(2);
		BBGameController.instance.autoSave();
		Assert.True(character.carryingItem("Sword"));

		BBGameController.instance.goBackOneStep();
		// back to section 1's inventory: no sword from section 2, and 10 gold
		Assert.False(character.carryingItem("Sword"));
		Assert.Equal(10, character.inventoryItemQuantity("Gold"));
		Assert.Equal(1, BBGameController.instance.section.sectionID);
	}

	[Fact]
	public void QuittingOrPausingTheAppSavesTheGame()
	{
		play();
		BBGameController.instance.changeSection(2);
		// Quit, and later Pause, each autosave the current section
		UnityHost.Quit();
		Assert.Equal(2, BBGameController.instance.saveGameController.loadAutosavedCharacter().currentSectionID);
		BBGameController.instance.changeSection(5);
		UnityHost.Pause(true);
		Assert.Equal(5, BBGameController.instance.saveGameController.loadAutosavedCharacter().currentSectionID);
	}

	[Fact]
	public void ANamedSaveRoundTripsThroughTheDocumentsFolder()
	{
		play();
		BBGameController.instance.changeSection(2);
		BBSaveGamesController saves = BBGameController.instance.saveGameController;
		BBGameController.instance.autoSave();		// the character's two bookmarks are counted
		Assert.Equal(2, PlayerPrefs.GetInt("BBUnusedBookmarkCount"));
		saves.useNextBookmarkForCharacter(character, 27);

		Assert.Equal(new[] { "Bookmark at 27" }, saves.saveGameNames().ToArray());
		Assert.Equal(1, PlayerPrefs.GetInt("BBUnusedBookmarkCount"));
		Assert.False(character.carryingItem("Bookmark"));
		saves.useNextBookmarkForCharacter(character, 27);
		// a second save under a taken name gets " #2" appended
		Assert.Equal("Bookmark at 27 #2", saves.saveGameNames()[1]);

		// a new run of the player reads the names and the saves from the files
		BBSaveGamesController reloaded = new BBSaveGamesController();
		Assert.Equal(2, reloaded.saveGameNames().Count);
		BBGameController.instance.loadSavedGame("Bookmark at 27");
		Assert.Equal(2, BBGameController.instance.section.sectionID);
		Assert.True(character.carryingItem("Key"));
		Assert.True(BBGameController.instance.hasPlacedBookmarks());
	}

	[Fact]
	public void ANamedSaveWhoseFileIsMissingLeavesTheOtherSaves()
	{
		play();
		BBGameController.instance.changeSection(2);
		BBSaveGamesController saves = BBGameController.instance.saveGameController;
		BBGameController.instance.autoSave();
		saves.useNextBookmarkForCharacter(character, 27);
		// only the file goes; the name stays listed
		File.Delete(docs + "savegames_Bookmark at 27");

		BBGameController.instance.loadSavedGame("Bookmark at 27");
		// loading the missing save leaves the unused bookmark count at 1, and after the rewrite
		// the name list still holds the name
		Assert.Equal(1, PlayerPrefs.GetInt("BBUnusedBookmarkCount"));
		BBGameController.instance.autoSave();		// the save names are written again
		Assert.Equal(new[] { "Bookmark at 27" }, new BBSaveGamesController().saveGameNames().ToArray());
	}

	[Fact]
	public void ContinueStartsANewPlayerAtTheBookCover()
	{
		load("MainMenu");
		GameObject.Find("MainMenu/ContinueButton").SendMessage("OnClick");
		// two frames let the click's scene load finish
		UnityHost.Frames(2);
		// with no player saved, continue goes to the book cover
		Assert.Equal("BookCover", Application.loadedLevelName);
	}

	[Fact]
	public void ContinueTakesALivingPlayerToTheGamePage()
	{
		play();
		BBGameController.instance.changeSection(2);
		BBGameController.instance.autoSave();
		load("MainMenu");
		GameObject.Find("MainMenu/ContinueButton").SendMessage("OnClick");
		UnityHost.Frames(2);

		Assert.Equal("GamePage", Application.loadedLevelName);
		Assert.Equal(2, BBGameController.instance.section.sectionID);
	}

	[Fact]
	public void ContinueOffersTheLastBookmarkToADeadPlayer()
	{
		play();
		BBGameController.instance.autoSave();
		// the bookmark is placed in section 1 before the death, so the popup has one to offer
		BBGameController.instance.saveGameController.useNextBookmarkForCharacter(character, 1);
		BBGameController.instance.changeSection(2);
		BBGameController.instance.changeSection(-1);
		load("MainMenu");
		GameObject.Find("MainMenu/ContinueButton").SendMessage("OnClick");

		Assert.Equal("You have died. Return to your last bookmark, or start again?", popup.contentsLabel.text);
		press(0);
		// the first button returns to the bookmark: a living player in section 1
		UnityHost.Frames(2);
		Assert.Equal("GamePage", Application.loadedLevelName);
		Assert.False(character.isDead());
		Assert.Equal(1, BBGameController.instance.section.sectionID);
	}

	[Fact]
	public void TheSceneLoaderFadesBeforeItLoads()
	{
		load("MainMenu");
		GameObject go = BookboundScenes.build("Loader", null);
		UIWidget widget = go.AddComponent<UISprite>();
		BBSceneLoader loader = go.AddComponent<BBSceneLoader>();
		loader.objectsToFadeFirst = new UIWidget[] { widget };
		loader.objectsToFadeSecond = new UIWidget[0];
		go.SetActive(true);
		// twenty frames are enough for the first widget to fade out
		UnityHost.Frames(20);
		Assert.True(widget.alpha <= 0f);

		BBSceneLoadController controller = (BBSceneLoadController)Object.FindObjectOfType(typeof(BBSceneLoadController));
		controller.loadLevelInBackground("BookCover");
		// one frame after a background load starts, the old scene still shows and the widget is
		// fading back in
		UnityHost.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(widget.alpha > 0f);
		UnityHost.RunFor(0.6f);
		Assert.Equal("BookCover", Application.loadedLevelName);

		// the index overload also leaves the old scene in place after a frame
		controller.loadLevelInBackground(1);
		UnityHost.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
