/*
 * Checks menu controllers: font sets that cycle, persist in PlayerPrefs and switch to
 * low-resolution sets, the inventory creator choosing a prefab for the screen, and the bookmark
 * list built from saves.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class MenuTests : BookboundTest
{
	[Fact]
	public void FontSetsCycleAndPersistAndLowResolutionUsesItsOwnSets()
	{
		PlayerPrefs.SetInt("BBFontSetIndex", 1);
		load("MainMenu");
		BBFontController fonts = BBFontController.instance;
		Assert.Equal(1, fonts.currentFontSetIndex);
		Assert.Equal("sans regular", fonts.regularTextFont().name);

		// Stepping forward from 1 stores 0, so the index wraps, and stepping back returns to set
		// 1.
		fonts.incrementFontSetIndex(1);
		Assert.Equal(0, PlayerPrefs.GetInt("BBFontSetIndex"));
		Assert.Equal("serif", fonts.keyForTextFont());
		fonts.incrementFontSetIndex(-1);
		Assert.Equal("sans bold", fonts.boldTextFont().name);

		TextMesh mesh = new GameObject("Text").AddComponent<TextMesh>();
		mesh.gameObject.AddComponent<MeshRenderer>();
		fonts.labelFont = new Font { name = "label", material = new Material() };
		BBFontController.setLabelFont(mesh);
		Assert.Same(fonts.labelFont, mesh.font);

		// A 320 by 480 screen switches to low resolution, which turns dynamic fonts off and uses
		// the LOW font sets.
		Screen.width = 320;
		Screen.height = 480;
		UnityHost.Frame();		// the orientation pass sees the new screen
		Assert.Equal(OrientationResolution.Low, BBOrientationController.instance.resolutionMode);
		Assert.False(fonts.dynamicFonts);
		Assert.Equal("LOW sans italic", fonts.italicTextFont().name);
	}

	[Fact]
	public void TheInventoryCreatorSpawnsThePrefabForTheScreen()
	{
		play();
		GameObject portrait = UnityHost.CreatePrefab("PortraitInventory");
		GameObject landscape = UnityHost.CreatePrefab("LandscapeInventory");
		GameObject go = BookboundScenes.build("InventoryCreator", null);
		BBInventoryCreator creator = go.AddComponent<BBInventoryCreator>();
		creator.portraitPrefab = portrait;
		creator.landscapePrefab = landscape;
		go.SetActive(true);
		UnityHost.Frame();

		// On a portrait screen the portrait prefab is spawned, and the creator removes its own
		// object.
		BBNotificationServer.instance.postNotification("BBShowInventory");
		UnityHost.Frame();
		Assert.NotNull(GameObject.Find("PortraitInventory(Clone)"));
		Assert.Null(GameObject.Find("LandscapeInventory(Clone)"));
		Assert.Null(GameObject.Find("InventoryCreator"));
	}

	[Fact]
	public void TheBookmarkListShowsEachSaveAndOffersToLoadIt()
	{
		play();
		BBGameController.instance.changeSection(2);
		BBGameController.instance.autoSave();
		// A bookmark at 27 leaves one bookmark free, which the note reports.
		BBGameController.instance.saveGameController.useNextBookmarkForCharacter(character, 27);

		GameObject item = UnityHost.CreatePrefab("BookmarkItem");
		item.AddComponent<BBBookmarkItemDisplay>().label = BookboundScenes.label(item, "Label");
		GameObject go = BookboundScenes.build("Bookmarks", null);
		BBBookmarkListDisplay list = go.AddComponent<BBBookmarkListDisplay>();
		list.bookmarkPrefab = item;
		list.note = BookboundScenes.child(go, "Note").AddComponent<BBUILabelContent>();
		list.note.gameObject.AddComponent<UILabel>();
		go.SetActive(true);
		UnityHost.RunFor(0.5f);

		BBBookmarkItemDisplay shown = go.GetComponentInChildren<BBBookmarkItemDisplay>();
		Assert.Equal("Bookmark at 27", shown.label.text);
		Assert.Equal("Tap a bookmark to return to it.\nBookmarks left: 1", list.note.GetComponent<UILabel>().text);

		// Pressing the item asks for confirmation, and pressing button 1 closes the popup.
		shown.SendMessage("buttonDidPress");
		Assert.Equal("Go back to Bookmark at 27?", popup.contentsLabel.text);
		press(1);
		Assert.False(popup.isShowing);
	}
}
