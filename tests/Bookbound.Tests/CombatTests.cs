using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// the fights on the game page: a combat link's click starts the sheet its tag names, the player answers
// each popup, and the fight ends with the link's result item and the page's links refreshed.
// The dice are seeded just before the click.
public class CombatTests : GamePageTest
{
	readonly List<string> said = new List<string>();		// each popup's text, in turn

	// the player on a fight's section, with the sound the first scene leaves running
	void onPage(int section)
	{
		BookboundScenes.soundFX();
		page(section);
	}
	void click(int seed)
	{
		// The seed is set just before the tap so every roll in the fight repeats from it. The
		// popup texts and counts below depend on this.
		Random.seed = seed;
		UICamera.Tap(links()[0].gameObject, Vector2.zero);
		next();
	}
	// the fight takes its beats until the next popup is up
	void next()
	{
		// The wait is capped at 300 frames, so a popup that never appears fails the assert instead
		// of hanging the test.
		for (int i = 0; i < 300 && !popup.isShowing; i++) UnityHost.Frame();
		Assert.True(popup.isShowing);
		said.Add(popup.contentsLabel.text);
	}
	static string button(int i) { return GameObject.Find("PopupPanel/Popup/PopupButton" + i).GetComponentInChildren<UILabel>().text; }
	void answer(string label)
	{
		// A label on no button makes Find return null, and the test fails there.
		int i = 0;
		while (button(i) != label) i++;
		press(i);
		next();
	}
	// attack (and defend) until the last popup; its only button finishes the fight
	void fightOn()
	{
		while (button(0) == "Attack" || button(0) == "Defend") answer(button(0));
		Assert.Equal(1, popup.buttonCount);
	}
	void finish()
	{
		press(0);
		// The second lets the fight's result item apply and the page's links refresh.
		UnityHost.RunFor(1f);
	}
	void fightToTheEnd() { fightOn(); finish(); }
	int count(string part) { return said.FindAll(s => s.Contains(part)).Count; }
	static string labelText(string path) { return GameObject.Find("Page/" + path).GetComponent<UILabel>().text; }
	static void config(string key, string value) { BBConfigManager.instance.addTempConfigEntries(new Hashtable { { key, value } }); }

	// ---- Fighting Fantasy ----
	[Fact]
	public void AFightingFantasyFightAgainstTwoEnemiesIsWonWithTheStaminaLeftOnTheCharacter()
	{
		onPage(40);
		click(4);
		Assert.Equal("Fight! Roll for your attack strength.", said[0]);
		fightToTheEnd();
		Assert.Contains("The Goblin is dead. Now the Orc attacks!", said);
		Assert.Equal("You have won the fight.", said[said.Count - 1]);
		int wounds = count("wounds you");
		Assert.True(wounds > 0);
		// Every wound costs 2 of the starting 18, so three wounds would leave 12.
		Assert.Equal(18 - 2 * wounds, character.inventoryItemQuantity("Stamina"));
		Assert.True(character.carryingItem("Fight40WIN"));
		// After the win the page's links are rebuilt, one blocked and one active.
		Assert.Equal(new[] { "Autoplay_blockedLink", "Autoplay_activeLink" }, links().ConvertAll(l => l.name));
	}

	// a fight the book continues from an earlier one starts from the enemy's stamina it stored, and an escape stores what is left
	[Theory]
	[InlineData(40, "FFCombatSheet", "Goblin")]
	[InlineData(41, "HoHCombatSheet", "Demon")]
	public void AnEscapeCostsAWoundAndStoresTheStaminaTheEnemyHasLeft(int section, string sheet, string enemy)
	{
		onPage(section);
		character.pickupItemWithID("BBPreviousCombatStamina_" + enemy, 3);
		config("combat continues from previous", "YES");
		click(3);
		// The sheet starts from the stored 3, not from the enemy's own stamina.
		Assert.Equal("3", labelText(sheet + "/enemyStaminaLabel"));
		// The only button at first is Attack. Escape is offered only after a round.
		Assert.Equal(1, popup.buttonCount);		// no escape before the first round
		answer("Attack");
		Assert.StartsWith("You wound the " + enemy, said[1]);
		answer("Escape");
		Assert.Equal("You flee, and the " + enemy + " wounds you for 2 as you go.", said[2]);
		Assert.Equal("Run", button(0));
		finish();
		Assert.True(character.carryingItem("Fight" + section + "ESCAPE"));
		// The stored 3, less one wound of 2, leaves 1 for the next fight to continue from.
		Assert.Equal(1, character.inventoryItemQuantity("BBPreviousCombatStamina_" + enemy));
	}

	// with no stamina stored for the enemy, a fight the book continues starts from the enemy's own
	[Theory]
	[InlineData(40, "FFCombatSheet", "Goblin", "4")]
	[InlineData(41, "HoHCombatSheet", "Demon", "6")]
	public void AContinuedFightWithNoStoredStaminaStartsFromTheEnemysOwn(int section, string sheet, string enemy, string stamina)
	{
		onPage(section);
		config("combat continues from previous", "YES");
		click(3);
		Assert.Equal(stamina, labelText(sheet + "/enemyStaminaLabel"));
		answer("Attack");
		Assert.StartsWith("You wound the " + enemy, said[1]);
	}

	// a luck test after a blow: lucky, it does two more; a blow that kills ends the fight (or brings on the next enemy)
	[Theory]
	[InlineData(40, "The Goblin is dead. Now the Orc attacks!")]
	[InlineData(41, "You have won the fight.")]
	public void ALuckyBlowThatKillsEndsTheFight(int section, string then)
	{
		onPage(section);
		click(3);
		while (!said[said.Count - 1].StartsWith("You wound") || labelText((section == 40 ? "FFCombatSheet" : "HoHCombatSheet") + "/enemyStaminaLabel") != "2") answer("Attack");
		// The loop above stops on a wound that leaves the enemy on 2, so a lucky two more kills
		// it.
		answer("Test your luck");
		Assert.Equal(then, said[said.Count - 1]);
		fightToTheEnd();
		// Testing luck spends a point, and Luck ends at 8.
		Assert.Equal(8, character.inventoryItemQuantity("Luck"));
	}

	// the book may change the fight's rules from a round on: here it ends the fight after two rounds; the weapon still counts
	[Theory]
	[InlineData(40, "FFCombatSheet")]
	[InlineData(41, "HoHCombatSheet")]
	public void ARoundsConfigUpdateKeepsTheWeaponBonusAndADrawRuleEndsTheFight(int section, string sheet)
	{
		onPage(section);
		character.pickupItemWithID("Club", 1);		// base 2
		// From round 1 the fight is capped at two rounds, so the second attack breaks it off as a
		// draw.
		config("ffcombat config update round 1", "{\"ffcombat max round count\": \"2\"}");
		click(4);
		// The skill shown includes the club's bonus, and it still does after the config update
		// takes effect.
		Assert.Equal("12", labelText(sheet + "/characterSkillLabel"));
		answer("Attack");
		answer("Attack");
		Assert.Equal("The fight breaks off.", said[2]);
		Assert.Equal("12", labelText(sheet + "/characterSkillLabel"));
		finish();
		Assert.True(character.carryingItem("Fight" + section + "DRAW"));
	}

	// ---- the House of Hell demon's whip ----
	// a fifth die, shown on the sheet, is the demon's whip: below three it lashes the player for a point
	[Fact]
	public void TheDemonsWhipDieBelowThreeCostsAStaminaPoint()
	{
		onPage(41);
		click(6);
		BBDieViewer whip = Object.FindObjectOfType<BBFFHoHDemonCombat>().whipDice;
		int lashes = 0;
		while (button(0) == "Attack")
		{
			answer("Attack");
			// The whip die is read from its rotation, the same way the thrower reads any die.
			bool lashed = thrower.rollValue(whip.model) < 3;
			if (lashed) lashes++;
			// The lash text is checked only while the fight goes on. The last popup is the fight's
			// end.
			if (button(0) == "Attack") Assert.Equal(lashed, said[said.Count - 1].Contains("whip lashes you"));
		}
		finish();
		Assert.True(lashes > 0);
		// Start from 18, take 2 for each Demon wound and 1 for each lash.
		Assert.Equal(18 - 2 * count("The Demon wounds you") - lashes, character.inventoryItemQuantity("Stamina"));
		Assert.True(character.carryingItem("Fight41WIN"));
	}

	// ---- zombies ----
	static GameObject zombat(string path) { return GameObject.Find("Page/ZombatSheet/" + path); }
	static int deadZombies(string row) { return new List<BBZombatZombieImage>(zombat("Zombies/" + row).GetComponentsInChildren<BBZombatZombieImage>()).FindAll(z => z.isDead).Count; }

	// four dead of two points each: a club of 1D6+2 kills what its roll reaches, a blow's last points wound the next one
	[Fact]
	public void AZombieFightKillsByTheWeaponsRollAndTheZombiesLeftHurtThePlayer()
	{
		onPage(42);
		click(16);
		Assert.Equal("1D6+2", zombat("weaponDamageDiceLabel").GetComponent<UILabel>().text);
		Assert.Equal("club", zombat("weaponImage").GetComponent<UISprite>().spriteName);
		answer("Attack");
		Assert.Equal("1dice~ipad", zombat("diceView/dice0").GetComponent<UISprite>().spriteName);
		Assert.Equal("You deal 3 damage; the rest do 3 to you.", said[1]);
		Assert.Equal(1, deadZombies("ZombieRows"));
		answer("Attack");
		Assert.Equal("You deal 3 damage; the rest do 1 to you.", said[2]);		// the wounded one and the next
		// Of that blow's 3, 1 finishes the wounded zombie and 2 kill the next. That makes three
		// dead, and the one left does 1.
		Assert.Equal(3, deadZombies("ZombieRows"));
		fightToTheEnd();
		Assert.Equal("The last of them falls.", said[said.Count - 1]);
		// 18 less 3 and then 1 is 14. The last zombie falls without doing any more.
		Assert.Equal(14, character.inventoryItemQuantity("Stamina"));
		Assert.True(character.carryingItem("Fight42WIN"));
	}

	// a concussion takes four from the roll; the zombies that follow the player join the fight, and a later fight of four shows four
	[Fact]
	public void ZombiesDragDownAPlayerWithoutStamina()
	{
		onPage(42);
		// With 1 stamina left, the first round's hits are enough to drag the player down.
		character.inventoryItem("Stamina").resetQuantity(1);
		character.pickupItemWithID("Concussion", 1);
		character.pickupItemWithID("ExtraZombies", 8);
		click(4);
		// The four of the fight plus 8 extra zombies make 12 on the sheet.
		Assert.Equal(12, zombat("Zombies/ZombieRows").GetComponentsInChildren<BBZombatZombieImage>().Length);
		answer("Attack");
		Assert.True(zombat("concussedSprite").activeSelf);
		Assert.Equal("They drag you down.", said[1]);
		finish();
		Assert.True(character.carryingItem("Fight42LOSE"));
		Assert.Equal(0, character.inventoryItemQuantity("Stamina"));
		// The concussion is used up by the fight.
		Assert.False(character.carryingItem("Concussion"));

		character.dropItemWithID("ExtraZombies", 8);
		// Leaving for section 1 and coming back rebuilds section 42 and its fight.
		foreach (int section in new[] { 1, 42 })
		{
			layout.linkActionTo(section);
			UnityHost.RunFor(1.5f);
		}
		click(1);
		// With the extra zombies dropped, the sheet is back to the fight's own four.
		Assert.Equal(4, zombat("Zombies/ZombieRows").GetComponentsInChildren<BBZombatZombieImage>().Length);
	}

	// with quick dice the roll is random values and no die is thrown
	[Fact]
	public void AGrenadeRollsTwoDicePlusOneAndIsUsedUp()
	{
		onPage(42);
		PlayerPrefs.SetInt("BBQuickdiceOn", 1);
		click(1);
		answer("Throw a grenade");
		Assert.Equal("grenade", zombat("weaponImage").GetComponent<UISprite>().spriteName);
		Assert.Equal("2D6+1", zombat("weaponDamageDiceLabel").GetComponent<UILabel>().text);
		Assert.False(character.carryingItem("Grenade"));
		// With quick dice on, no die object is created.
		Assert.Null(GameObject.Find("die0"));
		Assert.Equal("Attack", button(0));
		// The grenade is spent, so Attack is the only choice left.
		Assert.Equal(1, popup.buttonCount);
	}

	// Kong and Yurr are one great zombie each, of the section's life: Kong falls only to a blow of all its life, Yurr's wounds add up
	[Theory]
	[InlineData(43, "Kong", "kong_dead")]
	[InlineData(44, "Yurr", "yurr_dead")]
	public void KongAndYurrAreFoughtAsOneGreatZombie(int section, string row, string dead)
	{
		onPage(section);
		click(1);
		Assert.Equal(1, popup.buttonCount);		// no grenades against them
		fightOn();
		Assert.Equal(dead, zombat("Zombies/" + row + "/Zombie0").GetComponent<UISprite>().spriteName);
		finish();
		Assert.Null(zombat("Zombies/" + row));		// cleared away
		// Each popup where the zombie does 1 costs a point of the starting 18.
		Assert.Equal(18 - count("they do 1") - count("the rest do 1"), character.inventoryItemQuantity("Stamina"));
		Assert.True(character.carryingItem("Fight" + section + "WIN"));

		foreach (int again in new[] { 1, section })		// away and back: fought again, it is on the sheet again
		{
			layout.linkActionTo(again);
			UnityHost.RunFor(1.5f);
		}
		click(1);
		// The sprite is back to the living zombie's name, so the defeat was not kept between
		// visits.
		Assert.Equal(row.ToLower(), zombat("Zombies/" + row + "/Zombie0").GetComponent<UISprite>().spriteName);
	}

	// ---- GA dice pools ----
	static GACombatController ga { get { return Object.FindObjectOfType<GACombatController>(); } }

	// the hound fights first; each blow is the attacker's dice against the defender's, highest first; a six that the
	// defender's dice cannot match is a critical; the fitness roll adds one to the player's dice or takes one away
	[Fact]
	public void AGAFightWithAHoundAgainstTwoEnemiesIsWonByTheHighestDice()
	{
		onPage(45);
		click(8);
		Assert.Equal(new[] { "Attack", "Options" }, new[] { button(0), button(1) });
		answer("Attack");
		answer("Defend");
		answer("Fitness");
		Assert.Equal("6", labelText("GACombatSheet/player/fitValueLabel"));
		answer("Attack");
		// The fitness roll's +1 lifts the player's highest die to 6.
		Assert.Equal(6, ga.playerDiceResults.resultAtIndex(0));
		fightOn();
		Assert.Equal(new[] {
			"Roll to attack.",
			"The Ghoul defends.",
			"The Ghoul turns the blow aside.\nYou attack the Ghoul.",
			"You rolled 4: +1 to your dice.",
			"Critical! 2 more.\nThe Ghoul falls.\nThe Wight attacks.",
			"Your Hound defends.",
			"Your Hound turns the blow aside.\nYour Hound attacks.",		// the Wight's own dice, not the player's six
			"The Wight defends.",
			"The Wight is beaten." }, said);
		finish();
		Assert.True(character.carryingItem("Fight45WIN"));
		Assert.Equal(5, character.inventoryItemQuantity("Hound"));
		Assert.Equal(18, character.inventoryItemQuantity("Stamina"));
	}

	[Fact]
	public void AGAFightIsLostWhenThePlayerHasNoVitalityLeft()
	{
		onPage(45);
		click(7);
		fightOn();
		Assert.Equal("The Ghoul has beaten you.", said[said.Count - 1]);
		finish();
		Assert.True(character.carryingItem("Fight45LOSE"));
		Assert.Equal(0, character.inventoryItemQuantity("Stamina"));
	}

	// the link's three rounds end in a draw (here on the blow after a fitness roll), and a fight fought again has
	// its three rounds again and none of that roll's -1
	[Fact]
	public void AGAFightIsDrawnAfterTheLinksRoundsAndAFightFoughtAgainHasItsRoundsAgain()
	{
		onPage(45);
		click(20);
		while (count("You attack") < 3) answer(button(0));
		// Three attacks come first, so the fitness roll falls on the round the draw rule ends.
		answer("Fitness");
		Assert.Equal("You rolled 9: -1 to your dice.", said[said.Count - 1]);
		fightOn();
		Assert.Equal("You and the Wight part.", said[said.Count - 1]);		// the Ghoul fell to the last blow
		finish();
		Assert.True(character.carryingItem("Fight45DRAW"));

		foreach (int section in new[] { 1, 45 })		// away and back: the fight's result is forgotten
		{
			layout.linkActionTo(section);
			UnityHost.RunFor(1.5f);
		}
		said.Clear();
		click(14);
		answer("Attack");
		answer("Defend");
		Assert.Equal("The Ghoul loses 5.\nYou attack the Ghoul.", said[2]);
		fightOn();
		Assert.Equal("The Wight is beaten.", said[said.Count - 1]);		// not drawn before its own three rounds
	}

	// a second enemy with no life left takes no turn
	[Fact]
	public void ADeadSecondEnemyDoesNotAttack()
	{
		onPage(45);
		// The enemy's life is read from the book object when the fight starts, so it is changed
		// before the click.
		BBGameController.instance.book.gameObjectWithID("Wight")["lifeValue"] = "0";
		click(8);
		fightOn();
		Assert.DoesNotContain(said, s => s.Contains("The Wight attacks"));
		Assert.Contains(said, s => s.Contains("Your Hound defends"));		// the Ghoul still took its turns
	}

	// ---- the dice ----
	public class Rolled : MonoBehaviour
	{
		public ArrayList values;
		/// <summary>
		/// The thrower reports a finished roll to this object because it is set as the
		/// rollDelegate.
		/// </summary>
		void rollDidFinishWithValues(ArrayList rolled) { values = rolled; }
	}
	static BBDiceThrower thrower { get { return Object.FindObjectOfType<BBDiceThrower>(); } }

	[Fact]
	public void ThrownDiceReportTheValuesReadFromTheirRotations()
	{
		page(1);
		Rolled rolled = new GameObject("Roller").AddComponent<Rolled>();
		thrower.rollDelegate = rolled.gameObject;
		Transform wall = GameObject.Find("DiceWall").transform;
		Vector3 wallStart = wall.position;
		thrower.throwDice(3);
		Assert.NotNull(GameObject.Find("die2"));
		// Three dice are named die0 to die2.
		Assert.Null(GameObject.Find("die3"));
		Assert.NotNull(GameObject.Find("DieShadow(Clone)"));
		UnityHost.RunFor(0.3f);
		Assert.Equal(3, rolled.values.Count);
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(thrower.rollValue(GameObject.Find("die" + i)), (int)rolled.values[i]);
			Assert.InRange((int)rolled.values[i], 1, 6);
		}
		Vector3 wallStop = wall.position;		// the wall slid while they rolled, and stopped
		Assert.NotEqual(wallStart, wallStop);
		UnityHost.RunFor(0.3f);
		// After another 0.3 seconds the wall has not moved from where it stopped.
		Assert.Equal(wallStop, wall.position);

		thrower.reset();
		Assert.Null(GameObject.Find("die0"));
		Assert.Null(GameObject.Find("DieShadow(Clone)"));
		// Reset also switches off the dice camera.
		Assert.False(thrower.diceCamera.enabled);

		PlayerPrefs.SetInt("BBSkinMode", 1);		// the retro skin, switched in play: the next throw shows its model alone
		thrower.throwDice(1);
		Assert.NotNull(GameObject.Find("die0/Retro"));
		Assert.Null(GameObject.Find("die0/Normal"));
	}

	// a die on a sheet turns to the face that the thrower would read as its value
	[Fact]
	public void ADieOnASheetTurnsToItsValueAndAMarkPulses()
	{
		page(42);
		BBFFCombatController sheet = Object.FindObjectOfType<BBFFCombatController>();
		BBDieViewer die = sheet.playerDice1;
		sheet.setDieToValue(die, 6);
		UnityHost.RunFor(0.15f);
		// After 0.15 seconds of a turn to 6, the die is about half way over.
		Assert.InRange(Vector3.Dot(die.model.transform.up, Vector3.up), -0.5f, 0.5f);		// half way over
		for (int value = 1; value <= 6; value++)
		{
			sheet.setDieToValue(die, value);
			UnityHost.RunFor(0.4f);
			Assert.Equal(value, thrower.rollValue(die.model));
		}

		UISprite mark = zombat("concussedSprite").GetComponent<UISprite>();
		List<float> alphas = new List<float>();
		for (int i = 0; i < 60; i++)
		{
			UnityHost.Frame();
			alphas.Add(mark.color.a);
		}
		// Over 60 frames the mark's alpha pulses between about 0.5 and 1.
		Assert.InRange(alphas.Min(), 0.5f, 0.55f);
		Assert.InRange(alphas.Max(), 0.95f, 1f);
	}
}
