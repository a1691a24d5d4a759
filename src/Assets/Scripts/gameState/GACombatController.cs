/*
 * Runs a turn-based dice fight between the player and one or two enemies read from a story link;
 * an inventory proxy can stand in for the player. startCombat resets every combatant and dice
 * panel, and newRound picks the first attacker. A popup then offers attack, fitness and options
 * buttons. Each exchange is an attack roll followed, unless it is a critical, by a defend roll.
 * Results come back by SendMessage; resolve applies damage, and checkWin, checkLose and checkDraw
 * may end the fight. currentAttacker, currentDefender, critical and roundCount are the shared
 * state these steps read and advance.
 */
using UnityEngine;
using System.Collections;


public class GACombatController : MonoBehaviour {

	/// <summary>
	/// Looked up by name in startCombat, so every roll path needs startCombat to have run first.
	/// </summary>
	private BBDiceThrower diceThrower;

	private BBCharacter character;
	private BBCombatLink storyLink;

	public GACombatant player;
	public GACombatant enemy1;
	public GACombatant enemy2;
	/// <summary>
	/// Stands in for the player: while its vitality is above 0 it opens each round and takes the
	/// enemies' attacks. With no usable proxy item it keeps vitality 0 from reset and is skipped.
	/// </summary>
	public GACombatant proxy;

	/// <summary>
	/// Activated when a critical lands: playerCritical when an enemy attacker crits, enemyCritical
	/// when the player or proxy does.
	/// </summary>
	public GameObject playerCritical;
	public GameObject enemyCritical;



	public Color fitnessDieColor = Color.blue;
	public Color playerDieColor = Color.red;
	public Color enemyDieColor = Color.green;

	/// <summary>
	/// Shows plus or minus after a fitness test and stays visible into the next attack roll while
	/// fitnessBonus is nonzero.
	/// </summary>
	public UISprite fitnessBonusIndicator;
	
	private GACombatant currentAttacker;
	private GACombatant currentDefender;
	
	/// <summary>
	/// Each panel holds one side's sorted dice and total; the player panel also carries the fitness
	/// bonus for the current exchange.
	/// </summary>
	public GACombatDiceResults playerDiceResults;
	public GACombatDiceResults enemyDiceResults;
	
	public GameObject battleViewer;
	
	/// <summary>
	/// When true, currentEnemy names enemy2 in win, lose and draw messages whatever its vitality.
	/// </summary>
	public bool secondEnemy = false;
	
	/// <summary>
	/// Set by checkCritical during the attack step and read by resolve and defenderWasHit in the
	/// same exchange; cleared at the next attack roll and at combat start.
	/// </summary>
	private bool critical = false;
	
	/// <summary>
	/// Starting spots of player and proxy; checkProxy swaps them so the proxy takes the player's
	/// spot, and startCombat puts them back.
	/// </summary>
	private Vector3 combatantPosition1;
	private Vector3 combatantPosition2;

	/// <summary>
	/// Kept for doQuickRoll, since Invoke cannot pass arguments.
	/// </summary>
	private int quickDiceCount;
	private string quickDiceMessage = string.Empty;

	void Start () {
		combatantPosition1 = player.gameObject.transform.localPosition;
		combatantPosition2 = proxy.gameObject.transform.localPosition;
	}

	/// <summary>
	/// Incremented by each newRound, so it is 1 during the first round; checkDraw compares it with
	/// the link's round limit.
	/// </summary>
	private int roundCount;

	/// <summary>
	/// Combatants are reset before the enemy and proxy records are applied, so an unused enemy2 or
	/// proxy keeps vitality 0. The turn order and checkWin rely on that. storyLink must be set
	/// before checkProxy and newRound read it.
	/// </summary>
	public void startCombat (BBCombatLink theLink) {

		diceThrower = GameObject.Find("DiceThrower").GetComponent<BBDiceThrower>();
		clearIndicators();

		player.gameObject.transform.localPosition = combatantPosition1;
		proxy.gameObject.transform.localPosition = combatantPosition2;

		player.reset();
		enemy1.reset();
		enemy2.reset();
		proxy.reset();
		
		playerDiceResults.reset();
		enemyDiceResults.reset ();

		critical = false;
		roundCount = 0;
		playerDiceResults.fitnessBonus = 0;

		storyLink = theLink;

		character = BBGameController.instance.character;
		player.setCharacter(character);

		// Tells the sheet to use its one-vs-one placement; false once a second enemy or an active
		// proxy joins.
		bool oneVsOne = true;
		if (theLink.enemies.Count > 0) {
			Hashtable combatant1Object = BBGameController.instance.book.gameObjectWithID(theLink.enemies[0] as string);
			enemy1.setEnemyRecord(combatant1Object);
		}
		if (theLink.enemies.Count > 1) {
			Hashtable combatant2Object = BBGameController.instance.book.gameObjectWithID(theLink.enemies[1] as string);
			enemy2.setEnemyRecord(combatant2Object);
			oneVsOne = false;
		}

		if (checkProxy ()) {
			oneVsOne = false;
		}

		this.SendMessage("showCombatSheet", oneVsOne, SendMessageOptions.DontRequireReceiver);
		
		newRound ();
		// The first prompt waits 0.45 seconds, the same time newRound gives the viewer move.
		this.Invoke("showStartingPopup", 0.45f);
	}

	/// <summary>
	/// Takes the first key in the link's proxies that names an inventory item with quantity above
	/// 0, loads that item into proxy and swaps the two positions. Returns false when no key
	/// qualifies, leaving proxy in its reset state.
	/// </summary>
	public bool checkProxy () {
		if (storyLink.proxies.Count > 0) {
			foreach (string aKey in storyLink.proxies) {
				BBInventoryItem aProxy = character.inventoryItem(aKey);
				if (aProxy != null) {
					if (aProxy.quantity > 0) {
						proxy.setProxy(aProxy);
						player.gameObject.transform.localPosition = combatantPosition2;
						proxy.gameObject.transform.localPosition = combatantPosition1;

						return true;
					}
				} 
			
			}

		}
		return false;
	}
	
	public void showStartingPopup () {
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( BBConfigManager.instance.stringForKey ("combat roll intro"));
		addAttackButton();
		addFitnessButton();
		addOptionsButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	/// <summary>
	/// Sends random values for the saved dice count to the handler named in quickDiceMessage, so
	/// the quick path ends in the same result method as a real throw.
	/// </summary>
	public void doQuickRoll () {
		this.SendMessage(quickDiceMessage, BBRollLink.randomDiceValues(quickDiceCount));
	}
	/// <summary>
	/// Routes the rolled values, as an ArrayList, to the method on this object named by message.
	/// When the BBQuickdiceOn preference is 1 it skips the thrower and answers after 0.55 seconds
	/// with random values.
	/// </summary>
	public void rollWithMessage (int dice, string message) {
		diceThrower.reset();
		if (PlayerPrefs.GetInt("BBQuickdiceOn", 0) == 1) {
			quickDiceMessage = message;
			quickDiceCount = dice;
			this.Invoke("doQuickRoll", .55f);
		} else {
			diceThrower.rollDelegate = this.gameObject;
			diceThrower.delegateMessage = message;		
			diceThrower.throwDice(dice);
		}
	}
	
	/// <summary>
	/// Starts an exchange; the attacker's offense is its number of dice. Both panels are hidden
	/// first, but the fitness indicator stays up if a fitness test set a bonus for this attack.
	/// </summary>
	public void attackRoll () {
		critical = false;
		playerDiceResults.reset();
		enemyDiceResults.reset ();

		if (playerDiceResults.fitnessBonus == 0) {
			fitnessBonusIndicator.gameObject.SetActive(false);
		}
		playerCritical.SetActive(false);
		enemyCritical.SetActive(false);

		if (currentAttacker == this.player || currentAttacker == this.proxy) {
			diceThrower.setAllDiceColor(playerDieColor);
		} else {
			diceThrower.setAllDiceColor(enemyDieColor);
		}
		rollWithMessage(currentAttacker.offense, "attackDidFinishWithValues");
	}
	/// <summary>
	/// Rolls as many dice as the defender's defense value.
	/// </summary>
	public void defendRoll () {
		if (currentDefender == this.player || currentDefender == this.proxy) {		
			diceThrower.setAllDiceColor(playerDieColor);
		} else {
			diceThrower.setAllDiceColor(enemyDieColor);
		}

		rollWithMessage(currentDefender.defense, "defendDidFinishWithValues");
	}
	
	/// <summary>
	/// Sorts in place into descending order and returns the same list, e.g. [3, 6, 1] becomes [6,
	/// 3, 1]. doesHit relies on this to compare highest die with highest die.
	/// </summary>
	public System.Collections.ArrayList sortedDiceResults(System.Collections.ArrayList results) {
		
		results.Sort();
		results.Reverse();
		return results;
	}

	/// <summary>
	/// Sends the roll to the player panel when player or proxy attacks, else to the enemy panel.
	/// setDefendDiceResults does the same for the defender, so each panel always shows its own
	/// side's dice.
	/// </summary>
	public void setAttackDiceResults (System.Collections.ArrayList results) {
		if (currentAttacker == this.player || currentAttacker == this.proxy) {
			playerDiceResults.setDiceResults(sortedDiceResults(results));
		} else {
			enemyDiceResults.setDiceResults(sortedDiceResults(results));
		}
	}
	
	public void setDefendDiceResults (System.Collections.ArrayList results) {
		if (currentDefender == this.player || currentDefender == this.proxy) {
			playerDiceResults.setDiceResults(sortedDiceResults(results));
		} else {
			enemyDiceResults.setDiceResults(sortedDiceResults(results));
		}
	}
	
	public void attackDidFinishWithValues(System.Collections.ArrayList results) {
		//check for doomstones for enemies (or critical hit anyway!)
		setAttackDiceResults(results);
		// On a critical the defend roll is skipped. The empty list clears the defender's panel,
		// and resolve counts the hit because critical is set.
		if (checkCritical()) {
			defendDidFinishWithValues(new System.Collections.ArrayList());
			return;
		}
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(rollStatusForDefend());
		addDefendButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		moveViewerTo(currentDefender);



	}
	
	/// <summary>
	/// Ends an exchange. The end checks run as win, then lose, then draw, so an exchange that drops
	/// the last enemy on the round limit counts as a win. Only if none fires does the turn pass on.
	/// </summary>
	public void defendDidFinishWithValues(System.Collections.ArrayList results) {
		setDefendDiceResults(results);
		resolve();
		
		if (checkWin()) { return; }
		if (checkLose()) { return; }
		if (checkDraw()) { return; }
		
		setupNextRoundCombatants();
		// Appending keeps the hit or miss text written by resolve above the next attack prompt.
		BBUIPopupPanel.sharedPopupPanel.appendPopupContents("\n"+rollStatusForAttack());
		addAttackButton();
		addFitnessButton();
		addOptionsButton();
		
		//return viewing to the attacker
		moveViewerTo(currentAttacker);
		BBUIPopupPanel.sharedPopupPanel.showPopup();


		
		// The fitness bonus lasts one exchange and is cleared only after resolve has used it.
		playerDiceResults.fitnessBonus = 0;
		
	}
	
	/// <summary>
	/// Advances the turn order proxy, player, enemy1, enemy2, skipping dead enemies. The player
	/// attacks the first living enemy, and enemies attack the proxy while it lives, else the
	/// player. After the last living enemy attacks, newRound starts the next round. E.g. with two
	/// enemies and enemy1 dead, the player attacks enemy2, enemy2 attacks back, then the round
	/// ends.
	/// </summary>
	public void setupNextRoundCombatants () {
		if (currentAttacker == proxy) {
			currentAttacker = player;
			if (enemy1.vitality > 0) {
				currentDefender = enemy1;
			} else {
				currentDefender = enemy2;
			}
		} else if (currentAttacker == player) {
			if (enemy1.vitality > 0) {
				currentAttacker = enemy1;
			} else {
				currentAttacker = enemy2;
			}
			if (proxy.vitality > 0) {
				currentDefender = proxy;	
			} else {
				currentDefender = player;
			}
		} else if (currentAttacker == enemy1) {
			if (storyLink.enemies.Count > 1 && enemy2.vitality > 0) {
				currentAttacker = enemy2;
				if (proxy.vitality > 0) {
					currentDefender = proxy;	
				} else {
					currentDefender = player;
				}
					
			} else {
				newRound (); //this will be "new round" really, which has the player as attacker
				return;
			}
		} else {
			newRound (); //this will be "new round" really, which has the player as attacker
			return;
		}
	}
	
	/// <summary>
	/// Counts the round and restarts the order: the proxy opens while alive, otherwise the player.
	/// The target is enemy1, or enemy2 once enemy1 has fallen in a two-enemy fight.
	/// </summary>
	public void newRound () {
		roundCount ++;
		currentAttacker = player;
		currentDefender = enemy1;

		playerCritical.SetActive(false);
		enemyCritical.SetActive(false);

		if (proxy.vitality > 0) {
			currentAttacker = proxy;
		}

		if (enemy1.vitality < 1) {
			if (storyLink.enemies.Count > 1) {
				currentDefender = enemy2;
			}
		}
		moveViewerTo(currentAttacker);
	}
	
	/// <summary>
	/// Tests the attacker's panel against the defender's defense taken as a dice count, using the
	/// rule in guaranteedHitVsDiceCount. On success it sets critical and shows the marker for the
	/// defending side.
	/// </summary>
	public bool checkCritical () {
		
		if (currentAttacker == enemy1 || currentAttacker == enemy2) {
			if (enemyDiceResults.guaranteedHitVsDiceCount(currentDefender.defense)) {
				critical = true;
				playerCritical.SetActive(true);
				return true;
			}
			
		} else if (playerDiceResults.guaranteedHitVsDiceCount(currentDefender.defense)) {
			critical = true;
			enemyCritical.SetActive(true);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// A hit deals the attacker's dice total; on the player side the fitness bonus is added once,
	/// e.g. dice 6, 4, 2 with a +1 bonus deal 13. A critical counts as a hit without calling
	/// doesHit.
	/// </summary>
	public void resolve () {	
		if (currentAttacker == player || currentAttacker == proxy) {
			if (critical || playerDiceResults.doesHit (enemyDiceResults)) {
				defenderWasHit (playerDiceResults.total + playerDiceResults.fitnessBonus);
			} else {
				defenderWasMissed ();
			}
		} else {
			if (critical || enemyDiceResults.doesHit (playerDiceResults)) {
				defenderWasHit (enemyDiceResults.total);
			} else {
				defenderWasMissed ();
			}
		}
	}
	
	/// <summary>
	/// For the player's prompt &lt;insert&gt; is the target's name; for proxy and enemy prompts it
	/// is the attacker's own name.
	/// </summary>
	public string rollStatusForAttack () {	
		if (currentAttacker == player) {
			return BBConfigManager.instance.stringForKey ("combat roll player attack").Replace("<insert>", currentDefender.combatantName);
		} else if (currentAttacker == proxy) {
			return BBConfigManager.instance.stringForKey ("combat roll proxy attack").Replace("<insert>", proxy.combatantName);
		} else {
			return BBConfigManager.instance.stringForKey ("combat roll enemy attack").Replace("<insert>", currentAttacker.combatantName);
		}
	}
	
	/// <summary>
	/// For the player's prompt &lt;insert&gt; is the attacker's name; for proxy and enemy prompts
	/// it is the defender's name.
	/// </summary>
	public string rollStatusForDefend () {
		if (currentDefender == player) {
			return BBConfigManager.instance.stringForKey ("combat roll player defend").Replace("<insert>", currentAttacker.combatantName);
		} else if (currentDefender == proxy) {
			return BBConfigManager.instance.stringForKey ("combat roll proxy defend").Replace("<insert>", proxy.combatantName);
		} else {
			return BBConfigManager.instance.stringForKey ("combat roll enemy defend").Replace("<insert>", currentDefender.combatantName);
		}
	}
	
	/// <summary>
	/// Picks the enemy named in end-of-fight messages: enemy2 when secondEnemy is set. Otherwise
	/// enemy1 while it is alive or when the fight had one enemy, else enemy2.
	/// </summary>
	public GACombatant currentEnemy () {
		if (secondEnemy) {
			return enemy2;
		}
		if (enemy1.vitality > 0) {
			return enemy1;
		}
		if (storyLink.enemies.Count < 2) {
			return enemy1;
		}
		if (enemy2 != null) {
			return enemy2;
		}
		return null;
	}
		
	/// <summary>
	/// A critical adds the attacker's offense as extra damage, e.g. 13 from the dice plus offense 3
	/// takes 16 vitality. losevitality carries that sum into &lt;insert&gt; and the defender's name
	/// fills &lt;name&gt;. Vitality may fall below 0; applyResultsToCharacter clamps the player's
	/// stored value.
	/// </summary>
	public void defenderWasHit (int damage) {
		int losevitality = damage;
		
		
		currentDefender.vitality -= losevitality;
		string hitCommentary = string.Empty;
		
				
		if (critical) {
			int extraCrit = currentAttacker.offense;
			hitCommentary = hitCommentary + BBConfigManager.instance.stringForKey ("combat roll critical status").Replace("<insert>", string.Empty + extraCrit) +"\n";
			currentDefender.vitality -= extraCrit;

			losevitality += extraCrit;
		}
		currentDefender.updateDisplay();
		
		// No defeat text is chosen for the player here; checkLose reports that.
		if( currentDefender ==  player) {
			hitCommentary += BBConfigManager.instance.stringForKey ("combat player hit");
			BBUIPopupPanel.sharedPopupPanel.setPopupContents( hitCommentary.Replace("<insert>", string.Empty + losevitality).Replace("<name>", currentDefender.combatantName));
		} else if (currentDefender == proxy) {
			if (proxy.vitality < 1) {
				hitCommentary += BBConfigManager.instance.stringForKey ("combat proxy defeated");

			} else {
				hitCommentary += BBConfigManager.instance.stringForKey ("combat proxy hit");
			}
			BBUIPopupPanel.sharedPopupPanel.setPopupContents( hitCommentary.Replace("<insert>", string.Empty + losevitality).Replace("<name>", currentDefender.combatantName));
				
		} else {
			if (currentDefender.vitality < 1) {
				hitCommentary += BBConfigManager.instance.stringForKey ("combat enemy defeated");

			} else {
				hitCommentary += BBConfigManager.instance.stringForKey ("combat enemy hit");
			}
			BBUIPopupPanel.sharedPopupPanel.setPopupContents( hitCommentary.Replace("<insert>", string.Empty + losevitality).Replace("<name>", currentDefender.combatantName));
		}
	}
	
	public void defenderWasMissed () {

		string missCommentary = string.Empty;
		if( currentDefender ==  player) {
			missCommentary = BBConfigManager.instance.stringForKey ("combat player miss");
			BBUIPopupPanel.sharedPopupPanel.setPopupContents( missCommentary.Replace("<insert>", currentDefender.combatantName));
			return;
		} else if (currentDefender ==  proxy) {
			missCommentary = BBConfigManager.instance.stringForKey ("combat proxy miss");
		} else {
			missCommentary = BBConfigManager.instance.stringForKey ("combat enemy miss");
		}
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( missCommentary.Replace("<insert>", currentDefender.combatantName));
		
	}
	
	public void clearIndicators () {
		fitnessBonusIndicator.gameObject.SetActive(false);

		enemyCritical.SetActive(false);
		playerCritical.SetActive(false);

	}
	
	/// <summary>
	/// A fitness test rolls two dice in fitnessDieColor and answers in fitnessDidFinishWithValues;
	/// both panels are hidden meanwhile.
	/// </summary>
	public void playerFitness () {
		playerDiceResults.reset();
		enemyDiceResults.reset();
		clearIndicators ();
		diceThrower.setAllDiceColor(fitnessDieColor);		
		rollWithMessage(2, "fitnessDidFinishWithValues");
	}
	
	
	/// <summary>
	/// Passes when the two dice sum below the player's fitness: with fitness 8, 3 + 4 = 7 gives +1,
	/// while 4 + 4 = 8 gives -1. Each test costs one fitness point either way.
	/// </summary>
	public void fitnessDidFinishWithValues(System.Collections.ArrayList results) {
		
		int roll = ((int)results[0] + (int)results[1]);
		fitnessBonusIndicator.gameObject.SetActive(true);

		string commentary = string.Empty;
		if (roll < player.fitness) {
			commentary = BBConfigManager.instance.stringForKey("combat fitness pass").Replace("<insert>", string.Empty + roll);
			fitnessBonusIndicator.spriteName = "plus";
			playerDiceResults.fitnessBonus = 1;		
		} else {
			commentary = BBConfigManager.instance.stringForKey("combat fitness fail").Replace("<insert>", string.Empty + roll);
			fitnessBonusIndicator.spriteName = "minus";
			playerDiceResults.fitnessBonus = -1;
		}
		player.fitness--;
		player.updateDisplay();
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(commentary.Replace("<insert>", currentDefender.combatantName));
		// Only the first button slot is kept, which drops the fitness and options buttons appended
		// after it.
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	
	
	/// <summary>
	/// Sends popup and externalTrigger to components on this object, neither of which has to
	/// answer; combatOptionsDidClose reopens the combat popup.
	/// </summary>
	public void showCombatOptions () {
		gameObject.SendMessage("popup", SendMessageOptions.DontRequireReceiver);
		gameObject.SendMessage("externalTrigger", SendMessageOptions.DontRequireReceiver);
	}
	
	public void combatOptionsDidClose () {
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	
	/// <summary>
	/// Resets the popup to one button. addFitnessButton and addOptionsButton append at index
	/// buttonCount, so they must be called after this.
	/// </summary>
	public void addAttackButton() {
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey ("combat roll attack"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "attackRoll", gameObject);
	}
	
	public void addDefendButton() {
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey ("combat roll defend"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "defendRoll", gameObject);
	}
	
	/// <summary>
	/// Offered only while the player itself, not the proxy, attacks or defends, and only while
	/// fitness is above 2.
	/// </summary>
	public void addFitnessButton() {
		if (currentAttacker == player || currentDefender == player) {
			if (player.fitness > 2) {
				int newIndex = BBUIPopupPanel.sharedPopupPanel.buttonCount;
				BBUIPopupPanel.sharedPopupPanel.buttonCount = newIndex + 1;
				BBUIPopupPanel.sharedPopupPanel.setButtonLabel(newIndex, BBConfigManager.instance.stringForKey ("combat roll fitness"));
				BBUIPopupPanel.sharedPopupPanel.setButtonAction(newIndex, "playerFitness", gameObject);
			}
		}
	}
	
	public void addOptionsButton() {
		int newIndex = BBUIPopupPanel.sharedPopupPanel.buttonCount;
		BBUIPopupPanel.sharedPopupPanel.buttonCount = newIndex + 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(newIndex, BBConfigManager.instance.stringForKey ("combat roll options"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(newIndex, "showCombatOptions", gameObject);
	}
	
	public void moveViewerTo (GACombatant combatant) {
		
		battleViewer.transform.localPositionTo(0.45f, combatant.gameObject.transform.localPosition);
	}
	
	/// <summary>
	/// An unused enemy2 keeps vitality 0 from reset, so a one-enemy fight is won once enemy1 drops
	/// below 1. Each end check reports its outcome to the story link through pickupLinkItem and
	/// routes its single button to finalTap.
	/// </summary>
	public bool checkWin () {
		if (enemy1.vitality > 0) { return false; }
		if ((enemy2 != null) && (enemy2.vitality > 0)) { return false; }
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey ("combat win").Replace("<insert>", currentEnemy().combatantName));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey ("combat win ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "finalTap", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		storyLink.pickupLinkItem("WIN");

		return true;
	}
	
	public bool checkLose () {
		
		// Only the player's vitality counts here; a defeated proxy does not lose the fight.
		if (player.vitality > 0) { return false; }
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( BBConfigManager.instance.stringForKey ("combat lose").Replace("<insert>", currentEnemy().combatantName));
		
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey ("combat lose ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "finalTap", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		storyLink.pickupLinkItem("LOSE");

		return true;
	}
	
	/// <summary>
	/// A link roundCount of 0 or less means no limit. Otherwise the draw comes at the first
	/// exchange that ends once roundCount has reached the limit. With limit 3, newRound sets
	/// roundCount to 3, and the next resolved exchange ends the fight.
	/// </summary>
	public bool checkDraw () {
		if (storyLink.roundCount <= 0) { return false; }
		
		if (storyLink.roundCount > roundCount) { return false; }
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey ("combat draw").Replace("<insert>", currentEnemy().combatantName));
		
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey ("combat draw ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "finalTap", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		storyLink.pickupLinkItem("DRAW");

		return true;
	}
	
	/// <summary>
	/// Closes combat: resets the thrower, hides the sheet, tells the master layout the roll is
	/// complete, writes results back, then posts the crossfade to the background.
	/// </summary>
	public void finalTap() {
		diceThrower.reset();
		this.SendMessage("hideCombatSheet", SendMessageOptions.DontRequireReceiver);
		
		BBMasterLayout masterLayout = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();
		masterLayout.rollDidComplete();
		
		applyResultsToCharacter();
		BBNotificationServer.instance.postNotification("BBCrossfadeToBackground");
	}
	
	//called externally from navigation
	public void applyResultsToCharacter() {
		
		// Player vitality goes to the first lifeStat item and is clamped at 0, e.g. -4 is stored
		// as 0.
		BBInventoryItem healthItem = character.firstItemOfType("lifeStat");
		healthItem.resetQuantity (player.vitality);
		if (healthItem.quantity < 0) {
			healthItem.resetQuantity(0);
		}
		
		//let's save tokens here!
		if (proxy == null) { return; }
		BBInventoryItem proxyItem = character.inventoryItem(proxy.proxyID);
		if (proxyItem == null) {
			return;
		} 
		// The proxy item keeps whatever vitality the proxy has left.
		proxyItem.resetQuantity(proxy.vitality);
		
	}
	
	
}
