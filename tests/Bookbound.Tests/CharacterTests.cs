/*
 * Checks the character's inventory through play: play() starts the sample book, turnTo changes
 * section through the game controller, and each test reads quantities, equipment and descriptions
 * off the shared character. Stats, currency, weapons, visited marks, death and difficulty are all
 * items with quantities, so most checks go through qty. The expected numbers come from what the
 * sample book's sections 2, 3, 4 and 6 grant, take, stash and filter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests : BookboundTest
{
	static int qty(string id) { return character.inventoryItemQuantity(id); }
	static void turnTo(int section) { BBGameController.instance.changeSection(section); }

	[Fact]
	public void ASectionAppliesItsItemsOnceAndEquipsTheBestWeapon()
	{
		play();
		// after play the character starts with 10 gold at the book's starting map position.
		Assert.Equal(10, qty("Gold"));
		Assert.Equal("120,340", character.mapPosition);

		turnTo(2);
		// section 2 takes two gold, so 10 becomes 8.
		Assert.Equal(8, qty("Gold"));
		Assert.Equal(4, qty("Provisions"));		// plus: two more, one per bookmark carried
		Assert.Equal(8, qty("Luck"));			// minus: one less, one per key carried
		Assert.Equal(11, qty("Skill"));			// the sword is the best weapon and adds its bonus
		Assert.Equal("Sword", character.equippedItemOfType("melee").gameID);
		Assert.True(character.visitedSection(2));

		// a second visit to section 2 applies nothing again: gold stays at 8 and there is still
		// only one sword.
		turnTo(2);
		Assert.Equal(8, qty("Gold"));
		Assert.Equal(1, qty("Sword"));
	}

	[Fact]
	public void TemporaryItemsArePurgedOnTheNextSection()
	{
		play();
		character.pickupItem(new BBInventoryItem("Roll5", "roll", "Roll5", 7, 0));
		// the roll-type item picked up by hand is gone once the section changes.
		turnTo(2);
		Assert.False(character.carryingItem("Roll5"));
	}

	[Fact]
	public void FiltersChooseWhichItemsASectionApplies()
	{
		play();
		turnTo(3);
		Assert.Equal(8, qty("Gold"));
		Assert.False(character.carryingItem("Dagger"));		// stashed
		Assert.True(character.stashedInventory.ContainsKey("Dagger"));

		// leaving for section 4 and coming back to 3 neither takes the gold again nor gives the
		// gem.
		turnTo(4);
		turnTo(3);
		Assert.Equal(8, qty("Gold"));
		Assert.False(character.carryingItem("Gem"));

		turnTo(6);
		Assert.True(character.carryingItem("Dagger"));		// unstashed
	}

	[Fact]
	public void SlotsAndMaximaCapWhatIsPickedUp()
	{
		play();
		turnTo(2);
		// five satchels are asked for but only three fit, 18 caps stamina, and dropping nine herbs
		// from a stack of five leaves zero rather than a negative count.
		character.pickupItemWithID("Satchel", 5);
		character.pickupItemWithID("Stamina", 5);
		character.dropItemWithID("Herbs", 9);

		Assert.Equal(3, qty("Satchel"));
		Assert.Equal("Satchel:3/3", character.inventoryItem("Satchel").inventoryDescription());
		Assert.Equal(18, qty("Stamina"));
		Assert.Equal(0, qty("Herbs"));
		// an ID the book does not define still becomes an item, of type hidden.
		character.pickupItemWithID("Unknown", 2);
		Assert.Equal("hidden", character.inventoryItem("Unknown").type);
	}

	[Fact]
	public void UsingAnItemAppliesItsBonus()
	{
		play();
		// stamina 18 less 6 is 12; eating a provision adds 4 for 16 and leaves one of the two
		// provisions.
		character.dropItemWithID("Stamina", 6);
		character.useItem(character.inventoryItem("Provisions"));
		Assert.Equal(16, qty("Stamina"));
		Assert.Equal(1, qty("Provisions"));

		// the potion raises max_Luck to 10 and fills Luck up to it.
		character.pickupItemWithID("PotionOfFortune", 1);
		character.useItem(character.inventoryItem("PotionOfFortune"));
		Assert.Equal(10, qty("max_Luck"));
		Assert.Equal(10, qty("Luck"));
	}

	[Fact]
	public void BestDamageNeedsAmmunitionForAmmunitionWeapons()
	{
		play();
		character.pickupItemWithID("Club", 1);
		character.pickupItemWithID("Crossbow", 1);
		// the crossbow has no bolts, so the club is the best damage until bolts are picked up.
		Assert.Equal("Club", character.bestDamage().gameID);

		character.pickupItemWithID("Bolts", 3);
		Assert.Equal("Crossbow", character.bestDamage().gameID);
		Assert.Equal("Crossbow 2D6-1", character.bestDamage().inventoryDescription());
	}

	[Fact]
	public void GAStyleInventoryCountsTheBestAttackAsOne()
	{
		play();
		// with GAStyleInventory on, refreshStats brings the Fists, picked up as 4, down to 1.
		BBConfigManager.instance.addGameConfigEntries(new Hashtable { { "GAStyleInventory", "YES" } });
		character.pickupItem(new BBInventoryItem("Fists", "attackStat", "Fists", 4, 3));
		character.refreshStats();
		Assert.Equal(1, qty("Fists"));
	}

	[Fact]
	public void DescriptionsFollowTheItemKind()
	{
		play();
		turnTo(2);
		character.setName("Bob");
		// refreshStats is what writes the new name into the playerName item's description.
		character.refreshStats();

		Assert.Equal("Bob", character.name());
		Assert.Equal("Name:Bob", character.inventoryItem("playerName").inventoryDescription());
		Assert.Equal("8 gold pieces", character.inventoryItem("Gold").inventoryDescription());
		Assert.Equal("Herbs x5", character.inventoryItem("Herbs").inventoryDescription());
		Assert.Equal("Sword 2d6", character.inventoryItem("Sword").damageDescription());
		Assert.Equal("Travelling Clothes", character.equippedItemOfType("armour").name);
		Assert.Equal("armour", character.equippedItemOfType("armour").type);
		// a character made with new and carrying nothing still returns an item of the asked type,
		// not null.
		Assert.Equal("melee", new BBCharacter().equippedItemOfType("melee").type);
	}

	[Fact]
	public void TheFirstItemOfATypeIsOfThatType()
	{
		play();
		Assert.Equal("Stamina", character.firstItemOfType("lifeStat").gameID);
		Assert.Null(character.firstItemOfType("ranged"));		// none carried
		// the autosaved character is loaded back and, with no type map built yet, finds no ranged
		// item.
		BBGameController.instance.autoSave();
		BBCharacter saved = BBGameController.instance.saveGameController.loadAutosavedCharacter();
		Assert.Null(saved.firstItemOfType("ranged"));			// before its type map is built
	}

	[Fact]
	public void TheInventorySorterListsACategoryInPickupOrder()
	{
		play();
		turnTo(2);
		// the two categories come back as one list, in the order the items were picked up.
		ArrayList misc = BBInventorySorter.filteredList(character, new string[] { "misc", "hidden" });
		Assert.Equal(new[] { "Key", "Satchel", "Herbs" }, misc.ToArray().Select(i => ((BBInventoryItem)i).gameID));
	}

	[Fact]
	public void DeathAndDifficultyAreItems()
	{
		play();
		Assert.False(character.isNewPlayer() && character.isDead());
		// setNovice and die leave their marks as carried items.
		character.setNovice();
		character.die();
		Assert.True(character.isDead());
		Assert.True(character.carryingItem("DifficultyLevelNovice"));
	}

	[Fact]
	public void EngineCommandsCountTypesDropAtRandomAndSwapStats()
	{
		play();
		turnTo(4);		// forestSection360TypeCount: melee and currency items
		Assert.Equal(2, qty("TypeCountFilter"));

		BBGameEngineCommand.handleCommand("forestSection370RandomDrop_1");
		Assert.Equal(2, qty("Dagger") + qty("Provisions"));
		Assert.True(popup.isShowing);
		Assert.StartsWith("In the scramble you lose your ", popup.contentsLabel.text);
		// pressing the popup's first button closes it.
		press(0);
		Assert.False(popup.isShowing);
		character.dropItemWithID("Dagger", 9);
		character.dropItemWithID("Provisions", 9);
		BBGameEngineCommand.handleCommand("forestSection370RandomDrop_1");		// none of the list left to lose
		Assert.False(popup.isShowing);

		// with a zero max_Skill entry carried, the swap leaves Skill at 9 and Luck at 10.
		character.pickupItemWithID("max_Skill", 0);
		BBGameEngineCommand.handleCommand("HoHSkillLuckSwap");
		Assert.Equal(9, qty("Skill"));
		Assert.Equal(10, qty("Luck"));
	}
}
