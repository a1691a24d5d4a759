/*
 * Loads the sample book and checks how it is cached, configured and parsed into sections, tokens,
 * meta lists and exits. Books built with new BBBook bypass BBGameController, while loadMainBook
 * and bookWithName go through its cache until clearCache. A copy saved into the documents folder
 * is read in place of the resource.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class BookTests : BookboundTest
{
	[Fact]
	public void TheMainBookLoadsFromResourcesAndIsCached()
	{
		load("MainMenu");
		BBGameController.loadMainBook();
		BBBook book = BBGameController.instance.book;

		Assert.Equal("Iron Key", book.gameObjectWithID("Key")["name"]);
		// Item lookups ignore case and return the same table.
		Assert.Same(book.gameObjectWithID("Key"), book.gameObjectWithID("key"));
		Assert.Same(book.sectionWithID(2), book.sectionWithID(2));
		// bookWithName returns the book already loaded, not a new parse.
		Assert.Same(book, BBGameController.bookWithName("SampleBook"));
		// the book's own configs are pushed into the configuration
		Assert.Equal(4, BBConfigManager.instance.intForKey("heal amount"));
		Assert.Equal(new Vector2(320, 200), book.imageSizeForKey("bridge"));
		Assert.Equal("GAML/SampleBookImagesHIGH/", book.imagesDirectory());

		// Clearing the cache forces the next request to parse again.
		BBGameController.clearCache();
		Assert.NotSame(book, BBGameController.bookWithName("SampleBook"));
	}

	[Fact]
	public void EveryItemIsListedOnceWhateverItsCase()
	{
		load("MainMenu");
		BBBook book = new BBBook("SampleBook");

		Assert.Single(book.gameObjectsOfType("bookmark"));
		Assert.Equal(3, book.gameObjectsOfType("achievement").Count);
		ArrayList ids = book.allGameIDs();
		Assert.Single(ids.ToArray(), id => (string)id == "ACH_Treasure");
		// There is exactly one ID per meta entry, so no item is counted twice.
		Assert.Equal(((ArrayList)book.masterTable["meta"]).Count, ids.Count);
	}

	[Fact]
	public void AnExternalBookInTheDocumentsFolderIsReadFirst()
	{
		load("MainMenu");
		BBBook book = new BBBook("SampleBook");
		((ArrayList)book.masterTable["section_1"])[0] = new Hashtable { { "type", "text" }, { "value", "Updated opening." } };
		book.saveBookToPersistentStorage();

		Assert.True(File.Exists(BBSystemHelper.documentsDirectory() + "/SampleBook00_external.txt"));
		BBBook external = new BBBook("SampleBook");
		// The new book reads the saved copy, and the text entry is split into word tokens.
		Assert.Equal("Updated", external.sectionWithID(1).tokenList[0]);
	}

	[Fact]
	public void TheImagesDirectoryComesFromTheEngineConfig()
	{
		load("MainMenu");
		BBBook book = new BBBook("SampleBook");
		BBBook custom = new BBBook("SampleBookCustomImages");

		Assert.Equal("GAML/SampleBookImagesHIGH/", book.imagesDirectoryHighrez());
		// The custom book's engine config names its own image folder.
		Assert.Equal("GAML/CustomImages/", custom.imagesDirectoryHighrez());
	}

	[Fact]
	public void SectionsParseIntoTokensMetaAndExits()
	{
		play();
		BBSection one = BBGameController.instance.book.sectionWithID(1);

		Assert.Equal("The", one.tokenList[0]);
		// Paragraph breaks stay in the token list as Hashtables with a type.
		Assert.Contains(one.tokenList.ToArray(), t => t is Hashtable && (string)((Hashtable)t)["type"] == "parabreak");
		Assert.Equal(3, one.exits.Count);
		BBStoryLink north = (BBStoryLink)one.exits[0];
		Assert.Equal(2, north.sectionID);
		Assert.Contains("27", north.linkWords.ToArray());		// the map's display number
		Assert.Equal(11, one.metaList.Count);

		BBSection five = BBGameController.instance.book.sectionWithID(5);
		// The displayed number 52 differs from the section ID 5.
		Assert.Equal(52, five.displayID);
		Assert.True(five.hasRoll && five.hasSkillCheck && five.hasStatRoll && five.hasSpecial && five.hasTrade);
		// The last riddle token must be the house torture kind, while a plain riddle link is also
		// present.
		Assert.IsType<BBHouseTortureRiddleLink>(five.tokenList.ToArray()[System.Array.FindLastIndex(five.tokenList.ToArray(), t => t is BBRiddleLink || t is BBHouseTortureRiddleLink)]);
		Assert.Contains(five.tokenList.ToArray(), t => t is BBRiddleLink);
		Assert.Contains("Traveller,", five.tokenList.ToArray());	// the player's name, with the comma that follows it
	}

	[Fact]
	public void EntranceRecordsGiveABackLinkAndConfigsApplyForTheSection()
	{
		play();
		BBSection two = BBGameController.instance.book.sectionWithID(2);
		BBSection four = BBGameController.instance.book.sectionWithID(4);

		// Entering section 2 from section 1 adds a back link whose words include <---.
		Assert.Contains(two.exits.ToArray(), e => ((BBStoryLink)e).sectionID == 1 && ((BBStoryLink)e).linkWords.Contains("<---"));
		four.applyConfigs();
		Assert.Equal("quiet", BBConfigManager.instance.stringForKey("sectionMood"));
		// Applying section 2's configs removes section 4's mood, so each section's configs replace
		// those of the previous one.
		two.applyConfigs();
		Assert.Null(BBConfigManager.instance.stringForKey("sectionMood"));
	}
}
