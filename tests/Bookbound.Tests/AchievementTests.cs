/*
 * Drives BBAchievementController through a played game and checks what it records. The game is
 * driven by entering sections, reporting dice results and images, showing a hand-built achievement
 * button and taking the iPhone Game Center path. Each test first calls play(), so the main book
 * and a new character in section 1 exist before any achievement is reported.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class AchievementTests : BookboundTest
{
	/// <summary>
	/// Reads the singleton on every access, so it always follows the controller of the current run
	/// rather than one kept from an earlier test.
	/// </summary>
	static BBAchievementController achievements { get { return BBAchievementController.instance; } }

	[Fact]
	public void PickingUpTheRequiredItemsGainsTheAchievementOnceAndPersists()
	{
		play();
		BBGameController.instance.changeSection(2);		// the key
		// One of the two required items alone must not gain the achievement; the check between the
		// two section changes proves it waits for both.
		Assert.False(achievements.hasGainedAchievement("ACH1"));
		BBGameController.instance.changeSection(4);		// the gem

		Assert.True(achievements.hasGainedAchievement("ACH1"));
		Assert.Equal(1, achievements.itemCount("ACH_Treasure"));
		Assert.Equal("Achievement: Treasure Hunter: found the gem and the key", GameObject.Find("BBAchievementPopup/Label").GetComponent<UILabel>().text);
		// A second gem after the achievement is gained must leave ACH_Treasure at 1, which shows
		// the achievement is counted once and not re-awarded.
		character.pickupItemWithID("Gem", 1);
		Assert.Equal(1, achievements.itemCount("ACH_Treasure"));
		Assert.Equal(10, achievements.itemCount("Gold"));

		BBGameController.instance.autoSave();
		// autoSave writes the counts as JSON to allItemsWithCounts in the documents directory; the
		// decoder returns numbers as doubles, hence 1.0 and 2.0 below.
		Hashtable saved = (Hashtable)BBJSONParser.JsonDecode(File.ReadAllText(BBSystemHelper.documentsDirectory() + "allItemsWithCounts"));
		Assert.Equal(1.0, saved["ACH1"]);
		// Two gems: one from section 4 and one picked up directly above.
		Assert.Equal(2.0, saved["Gem"]);
	}

	[Fact]
	public void DiceImagesAndOrderGiveTheirAchievements()
	{
		play();
		// The results are passed as an ArrayList of ints, in the order rolled.
		achievements.diceDidRollWithResults(new ArrayList { 6, 2, 6, 6 });
		achievements.gainAchievementWithImage("bridge");

		Assert.True(achievements.hasGainedAchievement("ACH2"));
		Assert.False(achievements.hasGainedAchievement("ACH3"));
		Assert.True(achievements.hasGainedAchievement("ACH4"));
		// Besides which achievements are gained, the item achievements must be listed in ascending
		// achievementID order.
		Assert.Equal(new[] { 1, 2, 3 }, achievements.itemAchievementList().ConvertAll(a => a.achievementID));
		Assert.Equal("IMG_Bridge", achievements.imageAchievementList()[0].gameID);
	}

	[Fact]
	public void AnAchievementButtonShowsGainedOrLocked()
	{
		play();
		// The button is assembled by hand: sprite and label are wired before the object is
		// activated, and the frame lets it start.
		GameObject go = BookboundScenes.build("AchievementButton", null);
		BBAchievementButton button = go.AddComponent<BBAchievementButton>();
		button.achievementID = "ACH_LuckyRoller";
		button.mySprite = BookboundScenes.child(go, "Sprite").AddComponent<UISprite>();
		button.myLabel = BookboundScenes.label(go, "Label");
		go.SetActive(true);
		UnityHost.Frame();

		// Before the achievement is gained, the button shows its name and keeps the label visible.
		button.updateDisplay();
		Assert.Equal("Lucky Roller", button.myLabel.text);
		Assert.True(button.myLabel.gameObject.activeSelf);

		// Three sixes gain ACH_LuckyRoller; after updateDisplay the button swaps to its sprite and
		// hides the label.
		achievements.diceDidRollWithResults(new ArrayList { 6, 6, 6 });
		button.updateDisplay();
		Assert.Equal("ach_lucky", button.mySprite.spriteName);
		Assert.False(button.myLabel.gameObject.activeSelf);
		Assert.Equal(16f, button.mySprite.transform.localScale.x);		// pixel perfect, then scaled by the controller's factor
	}

	[Fact]
	public void GameCenterNeverSignsIn()
	{
		// The platform must be set before play() so that startGamecenter takes the iPhone path;
		// the list stays empty even after an achievement is gained and a download is asked for.
		Application.platform = RuntimePlatform.IPhonePlayer;
		play();
		achievements.startGamecenter();
		achievements.gainAchievementWithID("ACH_LuckyRoller", false);
		achievements.downloadGamecenterAchievements();

		Assert.Empty(achievements.gamecenterAchievements);
	}
}
