/*
 * Works on the laid-out game page and the scenes around it. Notifications posted through the
 * shared server start page flips and line fades, and UnityHost.RunFor advances time until the
 * animations settle before the asserts read the flipper, markers, header, links and labels. Other
 * tests drive the achievement popup and wall, the gallery buttons, the map token, bookmark
 * loading, the single-pass layout and the page roller. After each load the objects are looked up
 * again, since references taken earlier belong to the scene that was replaced.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// around the laid-out page: turning pages, the page's chrome, achievements and gallery, the map, bookmarks
public class PageTests : GamePageTest
{
	/// <summary>
	/// observers act before post returns: the flipper reports isFlipping right after a forward
	/// post, with no frame run in between
	/// </summary>
	static void post(string notification) { BBNotificationServer.instance.postNotification(notification); }

	[Fact]
	public void FlippingMovesThePageTheCameraAndTheMarkerWithinTheSection()
	{
		page(1);
		BBPageFlipper flipper = layout.pageFlipper;
		BBPageMarkerController markers = flipper.markerController;
		// records the names of notifications posted from here on; it must stay empty until the
		// last page is reached
		Heard heard = Heard.listen();
		post("BBFlipBackward");		// nothing before the first page
		Assert.Equal(0, flipper.pageIndex);
		Assert.Equal(3, markers.pageCount);

		post("BBFlipForward");
		Assert.True(flipper.isFlipping);
		Assert.True(flipper.overlayCamera.enabled);
		// ignored while isFlipping is true, so the index stays at 1 instead of reaching 2
		post("BBFlipForward");		// not while a flip runs
		Assert.Equal(1, flipper.pageIndex);
		Assert.Equal(1536, flipper.pageCamera.transform.localPosition.x);
		// markerIndex runs one ahead of pageIndex here; the second marker is lit white and the
		// first greyed before any time has passed
		Assert.Equal(2, markers.markerIndex);
		Assert.Equal(Color.white, markers.GetComponentsInChildren<BBPageMarker>()[1].sprite.color);
		Assert.Equal(Color.grey, markers.GetComponentsInChildren<BBPageMarker>()[0].sprite.color);
		UnityHost.RunFor(0.5f);		// the playhead crosses the page, the overlay camera showing the turning part
		// part way through, the overlay camera covers only part of the screen's width
		Assert.InRange(flipper.overlayCamera.rect.width, 0.1f, 0.9f);
		Assert.True(flipper.overlayPlayhead.cornerMover.gameObject.activeSelf);
		// 0.5 plus 2.6 makes the same 3.1 seconds the next flip is given to finish
		UnityHost.RunFor(2.6f);
		Assert.False(flipper.isFlipping);
		Assert.False(flipper.overlayCamera.enabled);
		Assert.Empty(heard.names);

		post("BBFlipForward");
		UnityHost.RunFor(3.1f);
		// reaching index 2, the last of the three pages, posts this notice once
		Assert.Equal(new[] { "BBLastPageInSectionReached" }, heard.names);
		post("BBFlipForward");		// nothing after the last page
		Assert.Equal(2, flipper.pageIndex);
		post("BBFlipBackward");
		// a backward flip puts the camera back at once, before any time has run
		Assert.Equal(1536, flipper.pageCamera.transform.localPosition.x);
		Assert.Equal(1, flipper.pageIndex);
	}

	[Fact]
	public void ThePageShowsItsNumberAndHeaderAndFadesItsLinesAndLinks()
	{
		page(1);
		Assert.Equal("1", GameObject.Find("Page/PageNumber").GetComponent<UILabel>().text);
		// in portrait the section's header stands where the title is, and a page turn brings the title back
		BBPortraitHeader header = Object.FindObjectOfType<BBPortraitHeader>();
		Assert.False(header.titleHeader.gameObject.activeSelf);
		post("BBFlipForward");
		UnityHost.RunFor(0.2f);
		Assert.True(header.titleHeader.gameObject.activeSelf);
		Assert.False(header.sectionHeader.gameObject.activeSelf);
		Assert.Equal("The Old Keep", header.titleHeader.GetComponent<TextMesh>().text);

		// the image button's target sprite is what fades, so its colour is what the asserts read
		UISprite link = links()[0].GetComponent<UIImageButton>().target;
		post("BBLayoutLineShouldFadeOut");
		UnityHost.RunFor(0.3f);
		// after 0.3 s the alpha is at or below 0, and fading in restores exactly 1
		Assert.True(alpha(lines()[0]) <= 0f);
		Assert.True(link.color.a <= 0f);
		post("BBLayoutLineShouldFadeIn");
		UnityHost.RunFor(0.3f);
		Assert.Equal(1f, alpha(lines()[0]));
		Assert.Equal(1f, link.color.a);

		layout.linkActionTo(2);
		UnityHost.RunFor(1f);
		Assert.Equal("27", GameObject.Find("Page/PageNumber").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AchievementsPopUpOneAtATimeAndTheWallGivesItsEmptyButtonsTheRest()
	{
		page(1);
		// gaining with true puts up this achievement's popup; the next popup waits behind it
		// rather than replacing it
		BBAchievementController.instance.gainAchievementWithID("ACH_LuckyRoller", true);
		BBAchievementPopup.popupWithAchievement("ACH_UnluckyRoller");
		UILabel label = GameObject.Find("BBAchievementPopup/Label").GetComponent<UILabel>();
		Assert.Equal("Achievement: Lucky Roller: three sixes", label.text);
		UnityHost.RunFor(5f);		// four seconds, then the next half a second later
		Assert.Equal("Achievement: Unlucky Roller: three ones", label.text);
		UnityHost.RunFor(5f);
		BBAchievementPopup.popupWithAchievement("ACH_Unknown");		// an achievement the book does not hold shows nothing and holds up no other
		BBAchievementPopup.popupWithAchievement("ACH_Treasure");
		// shown at once: the unknown ID queued nothing ahead of Treasure Hunter
		Assert.Equal("Achievement: Treasure Hunter: found the gem and the key", label.text);

		load("Achievements");
		// the true argument also collects inactive buttons, which the hidden fourth one is
		List<BBAchievementButton> buttons = new List<BBAchievementButton>(GameObject.Find("AchievementWall").GetComponentsInChildren<BBAchievementButton>(true));
		// the wall lists the book's achievements in this order whether gained or not; Unlucky
		// Roller, only shown and never gained, keeps its button with the sprite hidden, and a
		// button left without an achievement gets an empty ID and is hidden
		Assert.Equal(new[] { "ACH_Treasure", "ACH_LuckyRoller", "ACH_UnluckyRoller", "" }, buttons.ConvertAll(b => b.achievementID));
		Assert.Equal("ach_lucky", buttons[1].mySprite.spriteName);
		Assert.False(buttons[2].mySprite.gameObject.activeSelf);
		Assert.False(buttons[3].gameObject.activeSelf);
	}

	[Fact]
	public void GalleryButtonsShowTheirImagesOnceTheirAchievementIsGained()
	{
		play();
		load("Gallery");
		GameObject.Find("Gallery/FullScreenButton").SendMessage("OnClick");		// the bridge fills the screen; a tap fades it away
		BBFullScreenImage fullImage = Object.FindObjectOfType<BBFullScreenImage>();
		UnityHost.RunFor(0.7f);
		// the black backdrop has fully faded in by 0.7 s, checked to three decimals
		Assert.Equal(1f, fullImage.blackBackdrop.renderer.material.color.a, 3);
		Assert.Equal("bridge", fullImage.image.imageRenderer.material.mainTexture.name);
		fullImage.SendMessage("doTouchUp");
		UnityHost.RunFor(1.1f);
		// after the tap and 1.1 s the full-screen clone is gone
		Assert.Null(GameObject.Find("FullScreenImage(Clone)"));

		BBBigImage bigImage = GameObject.Find("bigImage").GetComponent<BBBigImage>();
		BBBotZArtGalleryButton art = GameObject.Find("Gallery/Bridge").GetComponent<BBBotZArtGalleryButton>();
		BBGalleryCoverButton cover = GameObject.Find("Gallery/Cover").GetComponent<BBGalleryCoverButton>();
		Assert.Equal("The Bridge", art.label.text);
		art.OnClick();		// not yet seen: nothing to show
		cover.OnClick();		// not yet gained: the popup says what gains it
		Assert.False(bigImage.imageCanvas.activeSelf);
		Assert.Equal("Achievement: Treasure Hunter: found the gem and the key", GameObject.Find("BBAchievementPopup/Label").GetComponent<UILabel>().text);

		BBGameController.instance.changeSection(7);
		load("GamePage");		// the bridge, seen
		UnityHost.Frame();
		character.pickupItemWithID("Key", 1);
		character.pickupItemWithID("Gem", 1);
		// holding both the key and the gem gains Treasure Hunter, which switches the cover button
		// to its alternative thumbnail below
		BBAchievementController.instance.gainAchievementWithImage("none");		// counts the items
		UnityHost.RunFor(1f);
		load("Gallery");
		// the gallery is a new scene, so its objects are found again
		bigImage = GameObject.Find("bigImage").GetComponent<BBBigImage>();
		art = GameObject.Find("Gallery/Bridge").GetComponent<BBBotZArtGalleryButton>();
		cover = GameObject.Find("Gallery/Cover").GetComponent<BBGalleryCoverButton>();
		Assert.Equal("bridge", art.mySprite.spriteName);
		art.OnClick();
		UnityHost.Frame();
		Assert.True(bigImage.imageCanvas.activeSelf);
		Assert.Equal("bridge", bigImage.imageCanvas.renderer.material.mainTexture.name);
		Assert.Equal("altCoverThumb~ipad", cover.mySprite.spriteName);
		cover.OnClick();
		Assert.Equal("cover", bigImage.imageCanvas.renderer.material.mainTexture.name);
		Assert.Equal(new Vector3(768, 1152, 1), bigImage.imageCanvas.transform.localScale);
	}

	[Fact]
	public void TheMapPutsItsTokenWhereTheCharacterIs()
	{
		page(7);		// map position 11,20 on a map of 22 by 27 tiles, 500 points square
		// broadcasting panelWillAppear is what makes the map place its token
		GameObject.Find("Page/MapPanel").BroadcastMessage("panelWillAppear");
		// x = 11 / 22 × 500 = 250; y stays written as 20 × 500 / 27, about 370.37
		Assert.Equal(new Vector3(250, 20 * 500 / 27f, 0), GameObject.Find("Page/MapPanel/YouAreHere").transform.localPosition);
	}

	[Fact]
	public void UsingABookmarkFadesLoadsItsSaveAndReflowsThePage()
	{
		play();
		BBGameController.instance.changeSection(2);
		BBGameController.instance.autoSave();
		// the bookmark is named after the 27 passed in, but holds the game as autosaved in section
		// 2, which loading it returns to
		BBGameController.instance.saveGameController.useNextBookmarkForCharacter(character, 27);
		BBGameController.instance.changeSection(5);
		load("GamePage");
		UnityHost.Frame();
		// built by hand and given its label before the object is activated
		GameObject go = BookboundScenes.build("Bookmark", null);
		BBBookmarkItemDisplay bookmark = go.AddComponent<BBBookmarkItemDisplay>();
		bookmark.label = BookboundScenes.label(go, "Label");
		go.SetActive(true);
		bookmark.setBookmark("Bookmark at 27");
		bookmark.SendMessage("buttonDidPress");
		press(0);
		UnityHost.RunFor(0.3f);
		Assert.Equal(5, BBGameController.instance.section.sectionID);		// still fading out
		Assert.True(GameObject.Find("Page/SimpleFader").renderer.material.color.a > 0.3f);
		UnityHost.RunFor(1.2f);
		Assert.Equal(2, BBGameController.instance.section.sectionID);
		Assert.Equal("In a ditch beside the road lies a dead", texts()[0]);
		// once the page has faded back in, the fader camera is switched off
		Assert.False(GameObject.Find("Page/SimpleFader/FaderCamera").camera.enabled);

		// moves off section 2 so the loader's return to it shows in the first line of text
		layout.linkActionTo(1);
		UnityHost.RunFor(1f);
		GameObject holder = BookboundScenes.build("BookmarkLoader", null);
		BBBookmarkLoader loader = holder.AddComponent<BBBookmarkLoader>();
		GameObject fade = BookboundScenes.quad(holder, "Fader");
		loader.fader = fade.AddComponent<BBFader>();
		loader.fader.myCamera = fade.AddComponent<Camera>();
		holder.SetActive(true);
		loader.fadeAndloadBookmark("Bookmark at 27");
		UnityHost.RunFor(1.5f);
		Assert.Equal("In a ditch beside the road lies a dead", texts()[0]);
		Assert.Null(GameObject.Find("BookmarkLoader"));		// the fader goes once it has faded in
	}

	[Fact]
	public void TheSinglePassLayoutFillsPagesOfLines()
	{
		page(1);
		GameObject word = UnityHost.CreatePrefab("PageWord");
		word.AddComponent<MeshRenderer>();
		word.AddComponent<TextMesh>();
		word.AddComponent<BBLayoutWord>().textMesh = word.GetComponent<TextMesh>();
		GameObject pagePrefab = UnityHost.CreatePrefab("Page");
		pagePrefab.AddComponent<BBLayoutPage>().wordPrefab = word;
		BBLayoutSection section = new BBLayoutSection {
			pagePrefab = pagePrefab, wordPrefab = word, pageHolder = new GameObject("Pages"), pageWidth = 614.4f, lineHeight = 28,
			linkManager = layout.linkManager, imageManager = layout.imageManager, fontSize = 28, fontScaleFactor = 1,
			normalFont = BBFontController.instance.regularTextFont(), boldFont = BBFontController.instance.boldTextFont()
		};
		section.prepareLayout(BBGameController.instance.book.sectionWithID(1));
		// layoutNextPage returns false once nothing is left to lay out, so the loop lays out every
		// page
		while (section.layoutNextPage()) { }
		Assert.Equal(4, section.pageCount());		// pages 460 high, lines 33 apart
		BBLayoutWord first = section.pageAtIndex(0).GetComponentInChildren<BBLayoutWord>();
		Assert.Equal("The", first.textMesh.text);
		// -307.2 is half the 614.4 page width to the left of the page's centre
		Assert.Equal(-307.2f, first.transform.localPosition.x, 3);
		Assert.Equal(229.333f, first.transform.localPosition.y, 3);		// the top of the page, rounded to steps of a 768th of the screen
	}

	[Fact]
	public void ThePageRollerCurlsItsQuadAndTheTestQuadSetsItsTextureWindow()
	{
		GameObject go = BookboundScenes.build("Roller", null);
		go.AddComponent<MeshFilter>();
		go.AddComponent<BBPageRoller>();
		go.AddComponent<MeshRenderer>();
		BBTestQuad quad = go.AddComponent<BBTestQuad>();
		// offset 0.5 and scale 0.5 on x select the right half of the texture
		quad.textureOffset = new Vector2(0.5f, 0);
		quad.textureScale = new Vector2(0.5f, 1);
		go.SetActive(true);
		UnityHost.Frame();
		// the quad's corners, moved 5 along x, rolled onto a cone of angle 6 about an apex at -4
		Vector3[] curled = go.GetComponent<MeshFilter>().mesh.vertices;
		Assert.Equal(0.20214f, curled[0].x, 4);
		Assert.Equal(-3.21889f, curled[0].y, 4);
		Assert.Equal(1.75278f, curled[1].z, 4);
		Assert.Equal(new Vector2(0.5f, 0), go.renderer.material.mainTextureOffset);
		Assert.Equal(new Vector2(0.5f, 1), go.renderer.material.mainTextureScale);
	}
}
