/*
 * Runs the text-mode example host for a player autosaved in section 1 and reads what it prints
 * into a StringWriter. The tests page through a section, press buttons and popups, and type
 * console commands that change the inventory, the section and the book setting.
 */
using System.IO;
using UnityEngine;
using Xunit;

// the example host: a short scripted session, and the console commands it types
public class ExampleTests : BookboundTest
{
	/// <summary>
	/// The shared buffer the host writes to; seen clears it first, so each result holds just one
	/// command's output.
	/// </summary>
	readonly StringWriter screen = new StringWriter();
	BookboundHost host;

	// a player who has started the book and was last in section 1
	void boot()
	{
		play();
		BBGameController.instance.autoSave();
		host = new BookboundHost(screen);
		host.boot();
	}

	/// <summary>
	/// Runs one command, then prints the host's current state, and returns only what those two
	/// steps wrote.
	/// </summary>
	string seen(string line)
	{
		screen.GetStringBuilder().Clear();
		host.run(line);
		host.print();
		return screen.ToString();
	}

	[Fact]
	public void AScriptedSessionShowsThePageAndTurnsToALinksSection()
	{
		boot();
		host.print();
		string first = screen.ToString();
		Assert.Contains("== Section 1 ==", first);
		Assert.Contains("The road to the old keep runs between", first);
		Assert.Contains("-- page 1 of 3 --", first);
		Assert.Contains("  buttons: InventoryButton HealButton BookmarkButton", first);
		Assert.Contains("Nothing here is called Autoplay_activeLink 1.", seen("click Autoplay_activeLink 1"));		// its link is on page 3

		// Two next commands go from page 1 to page 3, where the section's links are listed.
		seen("next");
		string last = seen("next");
		Assert.Contains("-- page 3 of 3 --", last);
		Assert.Contains("click Autoplay_activeLink 1: Take the north road, turn to 27", last);
		Assert.Contains("click Autoplay_blockedLink 1: Unlock the gate, turn to 14", last);
		Assert.Contains("[Inventory] Traveller | Gold Pieces: | 10 | 18/18", seen("click InventoryButton"));
		string healing = seen("click HealButton");
		Assert.Contains("+-- popup: Your Stamina is 18.", healing);
		// While the heal popup is open, the page's buttons line is left out.
		Assert.DoesNotContain("buttons:", healing);
		Assert.Contains("Nothing here is called Autoplay_activeLink 1.", seen("click Autoplay_activeLink 1"));		// behind the popup
		seen("click PopupButton1");

		string two = seen("click Autoplay_activeLink 1");
		Assert.Contains("== Section 27 ==", two);
		Assert.Contains("In a ditch beside the road lies a dead", two);
		// The header shows 27 while sectionID is 2, so the printed section number is not the
		// internal ID.
		Assert.Equal(2, BBGameController.instance.section.sectionID);
		Assert.Contains("== MainMenu ==\n  buttons: ContinueButton RulesButton AchievementsButton SettingsButton ExtrasButton", seen("click MainMenuButton"));
		Assert.Contains("[AchievementWall] Treasure Hunter | Lucky Roller | Unlucky Roller | BackButton", seen("click AchievementsButton"));
	}

	[Fact]
	public void ConsoleCommandsChangeTheCharacterAndThePage()
	{
		boot();
		Assert.Contains("console: pickup <gameID> [<quantity>]: pickup the item quantity = 1 if left off", seen("help"));
		Assert.Contains("console: DO NOT UNDERSTAND: XYZZY", seen("xyzzy"));
		Assert.Contains("console: usage: turnto <sectionNumber>", seen("turnto"));
		// A quantity that is not a number gets the usage line instead of falling back to 1.
		Assert.Contains("console: usage: pickup <gameID> [quantity]", seen("pickup Sword many"));

		seen("pickup Gem");
		// The achievement shows on the second pickup, once the gem and the key are both carried.
		Assert.Contains("* Achievement: Treasure Hunter: found the gem and the key", seen("pickup Key"));
		seen("pickup Sword 2");
		Assert.Equal(2, character.inventoryItemQuantity("Sword"));
		// "drop sword" lowers the count of Sword from 2 to 1.
		seen("drop sword");
		Assert.Equal(1, character.inventoryItemQuantity("Sword"));
		seen("dropall");
		Assert.Empty(character.inventory);

		string three = seen("turnto 3");
		// As with 27 for ID 2, typing 3 shows the header of section 14.
		Assert.Contains("== Section 14 ==", three);
		Assert.Contains("Beyond the gate a guard takes your", three);
		seen("setbook other.book");
		Assert.Equal("other.book", PlayerPrefs.GetString("mainbookOverrideBookID"));
	}

	[Fact]
	public void AQuickDiceLinkShowsItsPopupAndItsButtonClosesIt()
	{
		// Quick dice is switched on before boot; the roll link then reports its result in a popup.
		PlayerPrefs.SetInt("BBQuickdiceOn", 1);
		boot();
		seen("turnto 5");
		string rolled = seen("click Autoplay_activeLink 1");
		Assert.Contains("+-- popup: You rolled ", rolled);
		Assert.Contains("|   click PopupButton0: Continue", rolled);

		string closed = seen("click PopupButton0");
		Assert.DoesNotContain("popup:", closed);
		// Closing the popup leaves the roll's item, Roll5, in the inventory.
		Assert.True(character.carryingItem("Roll5"));
	}

	[Fact]
	public void AZombieFightGoesOnAfterTheFirstBlow()
	{
		boot();
		seen("turnto 42");
		seen("click Autoplay_activeLink 1");
		// Dismissing the first blow's popup brings up another popup, so the fight goes on.
		Assert.Contains("+-- popup: ", seen("click PopupButton0"));
	}
}
