/*
 * Checks BBConfigManager's layered configuration, where temp entries override book entries and
 * book entries override game entries. It also checks the typed getters that parse strings into
 * numbers, colours and vectors, and that this parsing does not depend on the device culture. The
 * review and more-books links and the language change are covered too.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using Xunit;

public class ConfigTests : BookboundTest
{
	[Fact]
	public void ConfigurationLayersTempOverBookOverGameAndSeedsPrefs()
	{
		load("MainMenu");
		BBConfigManager config = BBConfigManager.instance;

		Assert.Equal("SampleBook", config.stringForKey("gamebookPrefix"));
		Assert.Equal("Bookmark at <insert>", config.stringForKey("bookmark name"));
		Assert.True(config.boolForKey("use random display IDs"));
		Assert.False(config.boolForKey("allowUnlimitedBookmarks"));
		Assert.Equal(3, config.arrayListForKey("aspectSetConfigPortrait").Count);
		Assert.Equal(new string[] { "melee", "armour", "ranged" }, config.stringArrayForKey("equipTypes"));
		// loading the main menu copies config values into PlayerPrefs.
		Assert.Equal(1, PlayerPrefs.GetInt("BBRandomizeSectionNumbersKey"));
		Assert.Equal(0, PlayerPrefs.GetInt("BBQuickdiceOn"));

		// "255,0,0" reads as Color.red, and a vector2 string in braces comes back as a Vector3
		// with z 0.
		config.addGameConfigEntries(new Hashtable { { "size", "12" }, { "tint", "255,0,0" }, { "spot", "1,2,3" }, { "corner", "{4,5}" } });
		Assert.Equal(12, config.intForKey("size"));
		Assert.Equal(12f, config.floatForKey("size"));
		Assert.Equal(Color.red, config.colorForKey("tint"));
		Assert.Equal(new Vector3(1, 2, 3), config.vector3ForKey("spot"));
		Assert.Equal(new Vector3(4, 5, 0), config.vector2ForKey("corner"));

		config.addBookConfigEntry("size", "14");
		Assert.Equal(14, config.intForKey("size"));
		config.addTempConfigEntries(new Hashtable { { "size", "16" } });
		Assert.Equal(16, config.intForKey("size"));
		// resetting the temp layer brings back the book's 14; resetting both layers leaves the
		// game's 12.
		config.resetTempConfig();
		Assert.Equal(14, config.intForKey("size"));		// the book's value is read again
		config.resetBookConfig();
		config.resetTempConfig();
		Assert.Equal(12, config.intForKey("size"));
	}

	[Fact]
	public void NumbersReadTheSameWhateverTheDevicesCulture()
	{
		load("MainMenu");
		BBConfigManager config = BBConfigManager.instance;
		CultureInfo culture = CultureInfo.CurrentCulture;
		try {
			// under French formatting, values written with a dot must still read the same.
			CultureInfo.CurrentCulture = new CultureInfo("fr-FR");		// a comma before the decimals
			config.addGameConfigEntries(new Hashtable { { "tint", "0.5,0.25,1" }, { "spot", "1.5,2,3" }, { "corner", "{4.5,5}" } });
			Assert.Equal(0.75f, config.floatForKey("minButtonScale"));
			// here "0.5,0.25,1" comes back as those fractions, where "255,0,0" gave Color.red.
			Assert.Equal(new Color(0.5f, 0.25f, 1f), config.colorForKey("tint"));
			Assert.Equal(new Vector3(1.5f, 2, 3), config.vector3ForKey("spot"));
			Assert.Equal(new Vector3(4.5f, 5, 0), config.vector2ForKey("corner"));
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ReviewAndMoreBooksLinksFollowPlatformAndMarket()
	{
		load("MainMenu");
		BBConfigManager.openReviewLink();
		// the review link opened above reads as the iOS one; from here Android and the Amazon
		// market choose the more-books link, until crossPromoURL overrides it.
		Application.platform = RuntimePlatform.Android;
		BBConfigManager.instance.market = BBMarketplace.AMAZON;
		BBConfigManager.openMoreBooksLink();
		BBConfigManager.instance.addGameConfigEntries(new Hashtable { { "crossPromoURL", "https://example.com/promo" } });
		BBConfigManager.openMoreBooksLink();

		Assert.Equal(new[] { "https://example.com/review/ios", "https://example.com/books/amazon", "https://example.com/promo" }, Application.openedURLs);
	}

	[Fact]
	public void ChangeLanguageLoadsTheTranslatedBook()
	{
		load("MainMenu");
		BBConfigManager.instance.changeLanguage("fr");
		BBGameController.reloadMainBook();

		// the language is saved in PlayerPrefs and the reloaded book name takes its prefix.
		Assert.Equal("fr", PlayerPrefs.GetString("au.com.privivel.language"));
		Assert.Equal("fr_SampleBook", BBGameController.instance.bookName);
	}
}
