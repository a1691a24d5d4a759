using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// the game page: a section laid out into lines and pages (portrait 768 by 1024, font 28: lines 614.4 wide
// from 409.6 above the centre, a word 16.8 a character, pages 1536 apart)
public abstract class GamePageTest : BookboundTest
{
	// the player in a section of the sample book, on the game page
	protected void page(int section)
	{
		// The section is set before the scene loads, so the layout lays out that section from the
		// start.
		play();
		BBGameController.instance.changeSection(section);
		load("GamePage");
		UnityHost.Frame();		// the layout flows a frame after it starts
	}

	/// <summary>
	/// This is looked up on each use rather than kept, because loading a scene replaces it.
	/// </summary>
	protected static BBMasterLayout layout { get { return Object.FindObjectOfType<BBMasterLayout>(); } }

	// the lines that hold words or an image, page by page and top to bottom
	protected static List<BBMultiPassLayoutLine> lines()
	{
		List<BBMultiPassLayoutLine> all = new List<BBMultiPassLayoutLine>(Object.FindObjectsOfType<BBMultiPassLayoutLine>());
		// Lines are sorted by x first, so page and column come first, then by y falling, because y
		// grows upward and the top line comes first.
		all.Sort((a, b) => a.transform.localPosition.x != b.transform.localPosition.x ? a.transform.localPosition.x.CompareTo(b.transform.localPosition.x) : b.transform.localPosition.y.CompareTo(a.transform.localPosition.y));
		// The pool also holds lines with nothing on them, and those are dropped.
		return all.FindAll(l => l.hasAtLeastOneWord);
	}
	// a line's words and link buttons, left to right
	protected static List<BBLayoutItem> items(BBMultiPassLayoutLine line) { return BookboundHost.items(line); }
	protected static string text(BBMultiPassLayoutLine line)
	{
		// A link button has no text mesh, so its name stands in for it, as in "turn to 1
		// Autoplay_activeLink".
		return string.Join(" ", items(line).ConvertAll(i => i is BBLayoutWord ? ((BBLayoutWord)i).textMesh.text : i.name));
	}
	protected static List<string> texts() { return lines().ConvertAll(text); }
	protected static List<BBLayoutImage> links()
	{
		List<BBLayoutImage> found = new List<BBLayoutImage>();
		foreach (BBMultiPassLayoutLine line in lines()) foreach (BBLayoutItem item in items(line)) if (item is BBLayoutImage) found.Add((BBLayoutImage)item);
		return found;
	}
	/// <summary>
	/// This is the button target's sprite, which changes with the link's state.
	/// </summary>
	protected static string sprite(BBLayoutImage link) { return link.GetComponent<UIImageButton>().target.spriteName; }
	/// <summary>
	/// A line's fade is read from its first item's material.
	/// </summary>
	protected static float alpha(BBMultiPassLayoutLine line) { return items(line)[0].renderer.material.color.a; }
	protected static float x(BBLayoutItem item) { return item.transform.localPosition.x; }
}

// sections laid out, their links and images, turning to sections
public class LayoutTests : GamePageTest
{
	[Fact]
	public void StartFlowsSectionOneIntoPagesByTheFontAndTheScreen()
	{
		page(1);
		Assert.Equal(3, layout.pageCount);
		List<BBMultiPassLayoutLine> shown = lines();
		Assert.Equal("The road to the old keep runs between", text(shown[0]));
		// Worked: the line starts at -614.4 / 2 and 409.6 above the centre, which rounds to -307
		// and 410.
		Assert.Equal(new Vector3(-307, 410, 0), shown[0].transform.localPosition);
		Assert.Equal(368, shown[1].transform.localPosition.y);		// a line of 28 and half a line between
		Assert.Equal(28, items(shown[0])[0].GetComponent<TextMesh>().fontSize);
		Assert.Equal("well. Then the soldiers stopped coming", text(shown[19]));		// 19 lines to a page
		// Page two is 1536 along: -307 + 1536 = 1229.
		Assert.Equal(new Vector3(1229, 410, 0), shown[19].transform.localPosition);

		BBNotificationServer.instance.postNotification("BBFlipForward");
		// The flip is left to finish, so that the font change happens on the second page.
		UnityHost.RunFor(3.1f);
		// Listening starts only now, so that only the notifications of the reflow are heard.
		Heard heard = Heard.listen();
		PlayerPrefs.SetFloat("BBFontSize", 40);
		BBNotificationServer.instance.postNotification("BBUpdateFont");
		UnityHost.Frames(2);
		Assert.Equal(new[] { "BBSectionDidReflow", "BBSectionReflowDidFinish" }, heard.names);
		// At font 40 the same text takes twice the pages: 3 becomes 6.
		Assert.Equal(6, layout.pageCount);
		shown = lines();
		Assert.Equal(40, items(shown[0])[0].GetComponent<TextMesh>().fontSize);
		// Worked: a line of 40 and half a line between, so 410 - 60 = 350.
		Assert.Equal(350, shown[1].transform.localPosition.y);
		Assert.Equal(1, layout.pageFlipper.pageIndex);		// the reader stays on the page they were on
		// The camera stands at page index 1 times 1536.
		Assert.Equal(1536, layout.pageFlipper.pageCamera.transform.localPosition.x);
	}

	[Fact]
	public void InLandscapeASectionFillsTwoColumnsToAPage()
	{
		Screen.width = 1024;
		Screen.height = 768;
		page(1);
		// half the screen less margins of 0.08: columns 430.08 wide, 256 either side of the middle, 2048 apart
		Assert.Equal(2, layout.pageCount);		// four columns
		List<BBMultiPassLayoutLine> shown = lines();
		// Worked: -256 - 430.08 / 2 = -471.04, and 768 * 0.4 = 307.2, so each column holds 17
		// lines.
		Assert.Equal(new Vector3(-471, 307, 0), shown[0].transform.localPosition);
		// The second column starts at 256 - 215.04 = 40.96.
		Assert.Equal(new Vector3(41, 307, 0), shown[17].transform.localPosition);
		// The third column is the first column of page two: -471 + 2048 = 1577.
		Assert.Equal(new Vector3(1577, 307, 0), shown[34].transform.localPosition);

		layout.jumpToSection(9);		// a single column stands on the right, facing a blank page
		UnityHost.RunFor(1f);
		Assert.Equal(1, layout.pageCount);
		Assert.Equal(41, lines()[0].transform.localPosition.x);
		// The blank page takes the place of the left column.
		Assert.Equal(-256, GameObject.Find("Page/MasterLayout/LinePool/BlankPageLeft").transform.localPosition.x, 3);
	}

	[Fact]
	public void EachLinkIsAButtonWithTheSpriteOfItsTypeAndARollRefreshesThem()
	{
		page(1);
		List<BBLayoutImage> buttons = links();
		Assert.Equal(new[] { "Autoplay_activeLink", "Autoplay_blockedLink", "Autoplay_activeLink" }, buttons.ConvertAll(b => b.name));
		Assert.Equal(new[] { "link_arrow_off", "link_block_off", "link_arrow_off" }, buttons.ConvertAll(sprite));
		Assert.Equal("link_arrow_on", buttons[0].GetComponent<UIImageButton>().pressedSprite);
		// A blocked link's collider is off, so it takes no touch.
		Assert.False(buttons[1].collider.enabled);
		// 32 pixels, scaled for the font 28 between 14 and 56: from 0.75 a third of the way to 2
		Assert.Equal(32 * (0.75f + 1.25f / 3), buttons[0].GetComponent<UIImageButton>().target.transform.localScale.x, 3);

		character.pickupItemWithID("Key", 1);
		// A completed roll re-checks every link in place, without laying the section out again.
		layout.rollDidComplete();
		Assert.Equal("link_arrow_off", sprite(buttons[1]));
		Assert.Equal("Autoplay_activeLink", buttons[1].name);
		Assert.True(buttons[1].collider.enabled);
		UnityHost.Frames(2);
		// The enabled collider survives the next layout.
		Assert.True(links()[1].collider.enabled);

		layout.jumpToSection(5);
		UnityHost.RunFor(1f);
		// With "link_" and "_off" taken off, the sprite names the link's kind.
		Assert.Equal(new[] { "roll", "roll", "roll", "roll", "roll", "trade", "trade", "roll", "roll", "roll", "block" },
			links().ConvertAll(b => sprite(b).Replace("link_", "").Replace("_off", "")));
	}

	[Fact]
	public void ALinkThatNamesItsImageKeepsItWhenTheLinksAreRefreshed()
	{
		load("MainMenu");
		BBBook book = new BBBook("SampleBook");
		((Hashtable)((Hashtable)((ArrayList)book.masterTable["section_1"])[15])["value"])["linkImage"] = "link_trade";
		book.saveBookToPersistentStorage();		// a book whose north road has its own button, as an update brings it
		// The book is reloaded so that the game reads the saved copy with the edit.
		BBGameController.reloadMainBook();
		page(1);
		Assert.Equal("link_trade_off", sprite(links()[0]));
		layout.rollDidComplete();
		// The refresh after a roll does not put back the sprite chosen by type.
		Assert.Equal("link_trade_off", sprite(links()[0]));
	}

	[Fact]
	public void AnInlineImageTakesItsListedSizeItsTextureAndItsAchievement()
	{
		page(7);
		BBInlineImage image = Object.FindObjectOfType<BBInlineImage>();
		// The scale takes the listed width and height, with z left at 1.
		Assert.Equal(new Vector3(320, 200, 1), image.imageRenderer.transform.localScale);
		// centred in a line of its own, with the buffers above and below it
		Assert.Equal(new Vector3(307.2f, -125, 0), image.transform.localPosition);
		// The empty entry is the line the image stands on.
		Assert.Equal(new[] { "An old stone bridge spans the gorge below", "the keep.", "", "Its parapet has fallen away in places," }, texts().GetRange(0, 4));
		Assert.True(BBAchievementController.instance.hasGainedAchievement("ACH4"));		// IMG_Bridge

		UnityHost.RunFor(0.3f);
		// The texture is read only after the layout has had time to load it.
		Texture texture = image.imageRenderer.material.mainTexture;
		Assert.Equal("bridge", texture.name);
		Assert.Equal(32, texture.width);		// the placeholder in GAML/SampleBookImagesHIGH
	}

	[Fact]
	public void AnInlineImageIsScaledToFitWithinBothMaxima()
	{
		page(7);
		BBOrientationController.instance.maxInlineImageWidth = 300;
		BBOrientationController.instance.maxInlineImageHeight = 500;
		BBInlineImage image = layout.imageManager.nextImage();
		image.imageName = "bridge";
		// Each entry gives the listed width and height, then the width and height expected, inside
		// 300 by 500. Worked: 350 by 400 is held by its width, 300 / 350 of 400 = 2400 / 7; 200 by
		// 800 is held by its height, 0.625, giving 125 by 500; 900 by 300 gives 300 by 100; 100 by
		// 100 is already inside and stays as it is.
		foreach (Vector4 sizes in new[] { new Vector4(350, 400, 300, 2400 / 7f), new Vector4(200, 800, 125, 500), new Vector4(900, 300, 300, 100), new Vector4(100, 100, 100, 100) })
		{
			image.listedImageSize = new Vector2(sizes.x, sizes.y);
			image.loadTexture();
			Assert.Equal(sizes.z, image.finalWidth, 3);
			Assert.Equal(sizes.w, image.finalHeight, 3);
		}
	}

	[Fact]
	public void LinkingToASectionTurnsReflowsAndAutosavesAndMinusOneEndsTheBook()
	{
		page(1);
		layout.linkActionTo(2);
		UnityHost.RunFor(0.2f);
		// The old section fades out before the turn.
		Assert.True(alpha(lines()[0]) <= 0f);		// the old section fades out
		UnityHost.RunFor(1f);
		Assert.Equal(2, layout.sectionID);
		Assert.Equal("In a ditch beside the road lies a dead", texts()[0]);
		Assert.Equal(1f, alpha(lines()[0]));
		// The autosave already records the new section.
		Assert.Equal(2, BBGameController.instance.saveGameController.loadAutosavedCharacter().currentSectionID);

		// Section -1 ends the book: the main menu loads and the character is dead.
		layout.linkActionTo(-1);
		UnityHost.RunFor(1.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(character.isDead());
	}

	[Fact]
	public void ASpecialSectionRunsItsActionAndThePageComesBack()
	{
		page(1);
		// A negative link other than -1 runs its action and leaves the reader in section 1, faded
		// back in.
		layout.linkActionTo(-300);
		UnityHost.RunFor(1f);
		Assert.StartsWith("https://example.com/review/", Assert.Single(Application.openedURLs));
		Assert.Equal(1, BBGameController.instance.section.sectionID);
		Assert.Equal(1f, alpha(lines()[0]));

		layout.linkActionTo(-101);
		UnityHost.RunFor(1f);
		Assert.Equal("DifficultyLevelBookworm", PlayerPrefs.GetString("BBCharacterCreateDifficulty"));
		Assert.Equal(1f, alpha(lines()[0]));
	}

	[Fact]
	public void LongWordsBreakAtTheirConfiguredHyphenOrBeforeTheirEndingAndOnlyFullLinesAreJustified()
	{
		page(8);
		List<string> shown = texts();
		Assert.Equal("Inside, the wheel that works the port-", shown[2]);		// hyphen:portcullis
		Assert.Equal("cullis has been smashed with an axe, and", shown[3]);
		Assert.Equal("is banging in the bitter wind, thunder-", shown[6]);
		Assert.Equal("ing against the stones.", shown[7]);
		// a full line reaches the margin; a paragraph's last line keeps the regular space (9.216)
		List<BBLayoutItem> full = items(lines()[6]), last = items(lines()[7]);
		// Worked: "thunder-" has 8 characters of 16.8, so it starts at 614.4 - 134.4 = 480 and
		// ends at the margin.
		Assert.Equal(614.4f - 8 * 16.8f, x(full[full.Count - 1]), 0);
		// Worked: "ing" is 3 * 16.8 = 50.4, plus the space of 9.216 gives 59.6.
		Assert.Equal(60, x(last[1]));
	}

	[Fact]
	public void AnOptionalPagebreakIsTakenOnlyWhenThePageOverflowsAndAForcedOneAlways()
	{
		page(8);
		Assert.Equal(3, layout.pageCount);
		// the paragraph after the optional break would overflow the first page, so it starts the second
		BBMultiPassLayoutLine second = lines().Find(l => text(l).StartsWith("A ladder"));
		// This is the first line of page two: -307 + 1536.
		Assert.Equal(new Vector3(1229, 410, 0), second.transform.localPosition);
		Assert.Equal(30, x(items(second)[0]));		// indented
		// the forced break starts the third page: a centred line in italics
		BBMultiPassLayoutLine third = lines().Find(l => l.transform.localPosition.x == 2765 && l.transform.localPosition.y == 410);
		Assert.Equal("Abandon hope, all who enter here.", text(third));
		Assert.Equal(57, x(items(third)[0]));		// (614.4 - 28 characters and 5 spaces of 6.144) / 2
		Assert.Equal("serif italic", ((BBLayoutWord)items(third)[0]).textMesh.font.name);

		layout.jumpToSection(7);		// short enough not to need its break
		UnityHost.RunFor(1f);
		Assert.Equal(1, layout.pageCount);
	}

	[Fact]
	public void AFilterHidesTextWithoutItsItemAndEndsWithItsSection()
	{
		page(9);
		Assert.Equal(new[] { "The guardhouse holds a cot, a cold hearth", "and a locked chest. Go back to the cross-", "roads, turn to 1 Autoplay_activeLink" }, texts());

		layout.jumpToSection(1);		// a section that ended inside a filter hides nothing of the next
		UnityHost.RunFor(1f);
		Assert.Equal("The road to the old keep runs between", texts()[0]);

		character.pickupItemWithID("Gem", 1);
		layout.jumpToSection(9);
		UnityHost.RunFor(1f);
		// Only with the gem does the filtered text show, which makes a fourth line.
		Assert.Equal("pocket grows warm as you pass the chest.", texts()[3]);
	}
}
