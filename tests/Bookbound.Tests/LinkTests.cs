using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// the links on the page: the conditions that block them, and what a click on each kind does
public class LinkTests : GamePageTest
{
	// the button of the link with these words, on the page
	static BBStoryLinkAction link(string words)
	{
		// The match is on the words as the record holds them ("turn to 21"), not on the number
		// displayed for them.
		return links().ConvertAll(b => b.GetComponent<BBStoryLinkAction>()).Find(a => a.storyLink.record["link"] as string == words);
	}
	/// <summary>
	/// The click is sent as a message, the same way a UI touch sends it.
	/// </summary>
	static void click(string words) { link(words).SendMessage("OnClick"); }
	/// <summary>
	/// A link counts as "on" only by its active name, and any other name counts as "off".
	/// </summary>
	static List<string> states() { return links().ConvertAll(b => b.name == "Autoplay_activeLink" ? "on" : "off"); }
	static string button(int i) { return GameObject.Find("PopupPanel/Popup/PopupButton" + i + "/Label").GetComponent<UILabel>().text; }
	// a roll link clicked with the dice seeded: its popup's text and button, then the popup dismissed
	static string roll(string words, int seed)
	{
		// The same seed gives the same dice, so the rolled values and their texts are fixed.
		UnityEngine.Random.seed = seed;
		click(words);
		string shown = popup.contentsLabel.text + " / " + button(0);
		// The popup is dismissed, so the next click opens a fresh one.
		press(0);
		return shown;
	}
	// leave the section and come back, a new visit: the roll items of the last one are gone
	void revisit(int section)
	{
		layout.jumpToSection(20);
		UnityHost.RunFor(1f);
		layout.jumpToSection(section);
		UnityHost.RunFor(1f);
	}
	// the player types into the popup's field and presses its first button
	static void answer(string typed)
	{
		// Setting the input label stands for typing into the field.
		popup.inputLabel.text = typed;
		press(0);
	}

	[Fact]
	public void ConditionsAndQuantityRulesBlockOrOpenLinksAndFreeReadOpensThemAll()
	{
		page(20);
		// toll: 5 gold; outwit: more Skill than Luck; ford: 0..3 gold or a rope, and a dagger; slip past: no key, or under 5 gold
		Assert.Equal(new[] { "on", "on", "off", "on" }, states());
		Assert.Equal("Pay the toll, turn to 117", string.Join(" ", link("Pay the toll, turn to 21").storyLink.linkWords.ToArray()));		// the display number from the map

		character.pickupItemWithID("Key", 1);
		// Losing Skill closes the outwit link, and losing 7 gold takes the toll out of reach while
		// putting the ford in range.
		character.dropItemWithID("Skill", 1);
		character.dropItemWithID("Gold", 7);
		layout.rollDidComplete();
		Assert.Equal(new[] { "off", "off", "on", "on" }, states());

		// Two more gold reach the toll's 5 and pass the ford's 3, and with the key held slip past
		// closes.
		character.pickupItemWithID("Gold", 2);
		layout.rollDidComplete();
		Assert.Equal(new[] { "on", "off", "off", "off" }, states());
		UnityHost.Frames(2);		// laid out again, a blocked button takes no touch
		Assert.False(link("Slip past while he counts, turn to 21").collider.enabled);

		// Free read opens every link whatever its conditions.
		PlayerPrefs.SetInt("BBFreeReadActive", 1);
		layout.rollDidComplete();
		Assert.Equal(new[] { "on", "on", "on", "on" }, states());
	}

	// the player in a section whose records the book gives otherwise than the sample does
	void pageEdited(int section, System.Action<ArrayList> change)
	{
		load("MainMenu");
		BBGameController.loadMainBook();
		// The records are edited in the loaded book before the page lays the section out.
		change((ArrayList)BBGameController.instance.book.masterTable["section_" + section]);
		page(section);
	}
	// the record of the link with these words
	static Hashtable value(ArrayList records, string words)
	{
		// First throws if no record carries these link words.
		return records.Cast<Hashtable>().Select(r => r["value"] as Hashtable).First(v => v != null && v["link"] as string == words);
	}

	[Fact]
	public void QuantitiesGivenAsNumbersOfThreeDigitsOrNotAtAllAreRead()
	{
		pageEdited(20, records => {
			value(records, "Pay the toll, turn to 21")["conditions"] = BBJSONParser.JsonDecode("[{\"required\": [{\"gameID\": \"Gold\", \"qty\": 12}]}]");
			// The quantity here is the string "100", not a number.
			value(records, "Outwit the keeper, turn to 21")["conditions"] = BBJSONParser.JsonDecode("[{\"required\": [{\"gameID\": \"Gold\", \"qty\": \"100\"}]}]");
			// With no qty given, a single key is enough to prohibit.
			value(records, "Slip past while he counts, turn to 21")["conditions"] = BBJSONParser.JsonDecode("[{\"prohibited\": [{\"gameID\": \"Key\"}]}]");
		});
		// toll: 12 gold; outwit: 100 gold; slip past: no key
		Assert.Equal(new[] { "off", "off", "off", "on" }, states());
		// Ninety more gold is enough for both 12 and 100.
		character.pickupItemWithID("Gold", 90);
		character.pickupItemWithID("Key", 1);
		layout.rollDidComplete();
		Assert.Equal(new[] { "on", "on", "off", "off" }, states());
	}

	[Fact]
	public void ClickingAPlainLinkTurnsToItsSectionAndABlockedOneDoesNothing()
	{
		page(1);
		click("Unlock the gate, turn to 3");		// without the key
		UnityHost.RunFor(1f);
		Assert.Equal(1, layout.sectionID);

		BBSection crossroads = BBGameController.instance.book.sectionWithID(1);
		click("Take the north road, turn to 2");
		UnityHost.RunFor(1f);
		Assert.Equal(2, layout.sectionID);
		Assert.NotSame(crossroads, BBGameController.instance.book.sectionWithID(1));		// the sections its links lead to are loaded afresh

		// a section number typed into a label jumps there
		GameObject go = BookboundScenes.build("JumpToSection", null);
		BBJumpToSectionAction jump = go.AddComponent<BBJumpToSectionAction>();
		jump.masterLayout = layout;
		jump.sectionNumberLabel = BookboundScenes.label(go, "Number");
		go.SetActive(true);
		// Text that is not a number leaves the reader where they are.
		jump.sectionNumberLabel.text = "five";
		go.SendMessage("doTouchUp");
		UnityHost.RunFor(1f);
		Assert.Equal(2, layout.sectionID);
		jump.sectionNumberLabel.text = "5";
		go.SendMessage("doTouchUp");
		UnityHost.RunFor(1f);
		Assert.Equal(5, layout.sectionID);
	}

	[Fact]
	public void QuickDiceRollLinksGiveTheirItemsAndPopupTextsFromTheRolledValues()
	{
		PlayerPrefs.SetInt("BBQuickdiceOn", 1);
		page(5);
		Assert.Equal("You rolled 7. / Continue", roll("Roll two dice", 3));
		// The roll item holds the rolled value as its quantity.
		Assert.Equal(7, character.inventoryItemQuantity("Roll5"));
		// a skill or luck test passes under the stat, which then drops by one
		Assert.Equal("You rolled 7 against your 9: you succeed. / Onwards", roll("Test your skill", 3));
		Assert.True(character.carryingItem("Skill5PASS"));
		Assert.Equal("You rolled 7 against your Luck of 8: you are lucky. / Lucky", roll("Test your luck", 3));
		Assert.True(character.carryingItem("Luck5PASS"));
		// Worked: a roll of 4 plus 6 sets Skill to 10.
		Assert.Equal("You rolled 4, plus 6: your Skill is 10. / Continue", roll("Roll for your skill", 3));
		Assert.Equal(10, character.inventoryItemQuantity("Skill"));
		Assert.Equal("You rolled 4. / Continue", roll("Roll for your wounds", 3));
		Assert.Equal(14, character.inventoryItemQuantity("Stamina"));
		// each roll is made once; the stairs open after the first
		Assert.Equal(new[] { "off", "off", "off", "off", "off", "on", "on", "on", "on", "on", "on" }, states());

		revisit(5);		// a roll equal to the stat fails
		Assert.Equal("You rolled 10 against your 9: you fail. / Alas", roll("Test your skill", 12));
		Assert.True(character.carryingItem("Skill5FAIL"));
	}

	[Fact]
	public void ThreeSixesOrThreeOnesGainTheRollerAchievements()
	{
		PlayerPrefs.SetInt("BBQuickdiceOn", 1);
		page(21);
		Assert.Equal("link_skill_off", sprite(link("Climb the wall").GetComponent<BBLayoutImage>()));
		// Three dice: 18 means three sixes, and 3 means three ones.
		Assert.Equal("You rolled 18. / Continue", roll("Climb the wall", 94));
		Assert.True(BBAchievementController.instance.hasGainedAchievement("ACH_LuckyRoller"));
		Assert.False(BBAchievementController.instance.hasGainedAchievement("ACH_UnluckyRoller"));
		// A revisit makes the roll available again.
		revisit(21);
		Assert.Equal("You rolled 3. / Continue", roll("Climb the wall", 273));
		Assert.True(BBAchievementController.instance.hasGainedAchievement("ACH_UnluckyRoller"));
	}

	// stands where a combat controller would: takes the link and shows its sheet
	class CombatStandIn : MonoBehaviour
	{
		public BBCombatLink link;
		/// <summary>
		/// The link arrives by message, and showCombatSheet goes to the slider on the same object.
		/// </summary>
		void startCombat(BBCombatLink theLink)
		{
			link = theLink;
			SendMessage("showCombatSheet");
		}
	}

	[Fact]
	public void ACombatLinkStartsTheTaggedControllerWhichPicksUpTheOutcome()
	{
		page(21);
		GameObject.FindGameObjectWithTag("combatController").tag = "Untagged";		// the page's own fight sheet steps aside
		GameObject go = BookboundScenes.build("CombatController", null);
		go.tag = "combatController";
		// This is where the sheet parks, and hiding it brings it back here.
		go.transform.localPosition = new Vector3(0, -1000, 0);
		CombatStandIn combat = go.AddComponent<CombatStandIn>();
		go.AddComponent<BBCombatSheetSlider>().showPositionX = 40;
		go.SetActive(true);
		UnityHost.Frame();

		click("Fight the goblin");
		Assert.Same(link("Fight the goblin").storyLink, combat.link);
		Assert.Equal("Goblin", combat.link.enemies[0]);
		UnityHost.RunFor(0.4f);		// the sheet slides in, skewed
		Assert.Equal(new Vector3(40, -65, 0), go.transform.localPosition);
		Assert.Equal(3f, go.transform.localEulerAngles.z, 3);
		go.SendMessage("hideCombatSheet");
		UnityHost.RunFor(0.3f);
		Assert.Equal(new Vector3(0, -1000, 0), go.transform.localPosition);
		// A hidden sheet is also shrunk to 0.001.
		Assert.Equal(0.001f, go.transform.localScale.x);

		// Passing true gives the fight's WIN item, after which the fight closes and the hall link
		// opens.
		combat.link.pickupLinkItem(true);
		layout.rollDidComplete();
		Assert.True(character.carryingItem("Fight21WIN"));
		Assert.Equal("Autoplay_blockedLink", link("Fight the goblin").name);
		Assert.Equal("Autoplay_activeLink", link("Go up to the hall, turn to 6").name);
		// Passing a string names the outcome item instead: "DRAW" gives Fight21DRAW.
		combat.link.pickupLinkItem("DRAW");
		Assert.True(character.carryingItem("Fight21DRAW"));

		// a configured tag names another controller
		revisit(21);
		BBConfigManager.instance.addTempConfigEntries(new System.Collections.Hashtable { { "combatControllerTag", "fightController" } });
		GameObject other = new GameObject("FightController");
		other.tag = "fightController";
		CombatStandIn fight = other.AddComponent<CombatStandIn>();
		combat.link = null;
		click("Fight the goblin");
		Assert.Null(combat.link);
		Assert.NotNull(fight.link);
	}

	[Fact]
	public void ItemTradeInputAndHouseRiddlePopupsChangeTheInventoryAsTheirButtonsSay()
	{
		page(5);
		revisit(5);		// come by a turn, as a player does: the sections its links lead to are read ahead
		click("Take the lantern");
		Assert.Equal("You may take: a brass lantern", popup.contentsLabel.text);
		Assert.Equal("Leave it", button(1));
		press(1);
		// Leaving the lantern takes nothing, and the link stays open for another try.
		Assert.False(character.carryingItem("Lantern"));
		click("Take the lantern");
		press(0);
		Assert.True(character.carryingItem("Lantern"));
		Assert.Equal("Autoplay_blockedLink", link("Take the lantern").name);

		click("Buy the rope");
		Assert.Equal("Buy Rope\nfor 3 gold pieces\nGood hemp rope.", popup.contentsLabel.text);
		press(1);
		Assert.Equal(10, character.inventoryItemQuantity("Gold"));
		click("Buy the rope");
		press(0);
		// Worked: 10 - 3 = 7.
		Assert.Equal(7, character.inventoryItemQuantity("Gold"));
		Assert.True(character.carryingItem("Rope"));

		click("Give your name");
		Assert.Equal("What is your name, traveller?", popup.contentsLabel.text);
		Assert.Equal("type your name", popup.inputLabel.text);
		answer("Aldo");
		// The typed name is kept as the name of the playerName item.
		Assert.Equal("Aldo", character.inventoryItem("playerName").name);
		Assert.Equal("Autoplay_blockedLink", link("Give your name").name);

		click("Answer the master");
		Assert.Equal("Name the master of this house.", popup.contentsLabel.text);
		// "Gor gon" matches the answer gorgon, while the guess itself is recorded as typed.
		answer("Gor gon");
		Assert.Equal("You answered Gor gon", character.inventoryItem("riddleItemSection_5").name);
		Assert.True(character.carryingItem("RiddleAnswer_gorgon"));
		Assert.Equal("Autoplay_blockedLink", link("Answer the master").name);

		PlayerPrefs.SetInt("BBQuickdiceOn", 1);
		roll("Roll two dice", 3);		// the stairs open; the name given shows in the next section
		click("Climb the stairs, turn to 6");
		UnityHost.RunFor(1f);
		Assert.Contains("Choose well, Aldo.", string.Join(" ", texts()));
	}

	[Fact]
	public void AHouseRiddleWithoutAnswersRecordsTheGuess()
	{
		// With riddleAnswers removed, the guess is still recorded and the link closes, but no
		// RiddleAnswer item is given.
		pageEdited(5, records => value(records, "Answer the master").Remove("riddleAnswers"));
		click("Answer the master");
		answer("Gorgon");
		Assert.Equal("You answered Gorgon", character.inventoryItem("riddleItemSection_5").name);
		Assert.False(character.carryingItem("RiddleAnswer_gorgon"));
		Assert.Equal("Autoplay_blockedLink", link("Answer the master").name);
	}

	// the riddle link of section 5 read afresh, as on a new visit
	void freshRiddle()
	{
		BBGameController.instance.book.cacheSectionWithID(5);
		revisit(5);
		click("Answer the riddle");
	}

	[Fact]
	public void ARiddleResolvesOnTheRightAnswerOrTheLastGuessAndHintsAsGuessesRunOut()
	{
		page(5);
		click("Answer the riddle");
		Assert.Equal("What has keys but opens no locks?", popup.contentsLabel.text);
		// A leading space does not stop a right answer.
		answer(" Piano");
		Assert.True(character.carryingItem("Riddle5PASS"));
		Assert.Equal("Autoplay_blockedLink", link("Answer the riddle").name);

		freshRiddle();
		answer("harp");
		// A wrong guess keeps the popup open and adds the next hint under the question.
		Assert.True(popup.isShowing);
		Assert.Equal("What has keys but opens no locks?\nHint: It makes music", popup.contentsLabel.text);
		// Neither a pass item nor a bare Riddle5 item exists while guesses remain.
		Assert.False(character.carryingItem("Riddle5"));
		answer("A piano");
		Assert.True(character.carryingItem("Riddle5PASS"));

		freshRiddle();
		answer("harp");
		answer("drum");
		Assert.Equal("What has keys but opens no locks?\nHint: It has pedals", popup.contentsLabel.text);
		answer("lute");		// the third and last guess
		Assert.False(popup.isShowing);
		Assert.True(character.carryingItem("Riddle5FAIL"));
		Assert.False(character.carryingItem("Riddle5PASS"));
		Assert.Equal("Autoplay_blockedLink", link("Answer the riddle").name);
	}
}
