/*
 * Runs a dice combat between the player and each enemy listed in a BBCombatLink, one enemy at a
 * time, and writes the outcome back to the character's inventory. startCombat loads player
 * stamina, luck and skill from inventory and config, selects the first enemy and shows an intro
 * popup. Each attack rolls four dice (or picks random values when the quick-dice preference is
 * on), and rollDidFinishWithValues computes both attack powers and applies damage. Timed Invoke
 * steps then animate the numbers and slash, and showContinuePopup checks win, lose and draw before
 * offering the next buttons. A luck test reuses the last round's attack powers held in shared
 * fields to change that round's damage. finalTap writes stamina and luck back, picks up a link
 * item named by the outcome suffix, and stores any surviving enemy's stamina so a later fight can
 * resume it.
 */
using System;
using System.Collections;
using UnityEngine;

public class BBFFCombatController : MonoBehaviour {
	
	/// <summary>
	/// Attack powers of the most recent round. showSlash, showContinuePopup and the luck steps read
	/// them after the roll, so a luck test changes the result of the round just fought rather than
	/// starting a new one.
	/// </summary>
	private int playerAttack;
	private int enemyAttack;
	
	/// <summary>
	/// Extra attack power added by adjustAttackPowerSpecialCases. It only controls whether
	/// showAttackPowerStep3 prints an extra "+ n" term, and resetDice puts it back to 0 before each
	/// roll.
	/// </summary>
	private int specialCaseSkillPowerAdjustment;
	
	private BBDiceThrower	diceThrower;
	private BBMasterLayout masterLayout;
	
	private GameObject soundFX;
	
	private BBCharacter character;
	
	private BBCombatLink storyLink;
	
	/// <summary>
	/// Book record of the current enemy; the "name", "lifeValue" and "attackValue" keys are read
	/// from it.
	/// </summary>
	private Hashtable enemyRecord;
	
	/// <summary>
	/// Set by adjustDamageSpecialCases when the shield blocks. showEnemyHitContinue reads it and
	/// then clears it, so the block text is shown once per block.
	/// </summary>
	private bool emperorShieldDidBlock = false;
	
	public UILabel characterStaminaLabel;
	public UILabel characterSkillLabel;
	public UILabel characterLuckLabel;
	
	public UILabel enemyStaminaLabel;
	public UILabel enemyNameLabel;
	public UILabel enemySkillLabel;
	
	public UILabel	playerAttackPower;
	public UILabel	enemyAttackPower;
	public UILabel	playerAttackPowerLabel;
	public UILabel	enemyAttackPowerLabel;
	public UILabel	playerSpecialEffectLabel;
	
	public UILabel	playerSkillRollText;
	public UILabel	playerSkillRollNumbers;
	public UILabel	enemySkillRollText;
	public UILabel	enemySkillRollNumbers;
	
	public UILabel	luckyTitle;
	public UILabel	luckyOrUnlucky;
	public UILabel	luckyNote;
	
	public UILabel	nextEnemyTitle;
	public UILabel	nextEnemyName;
	
	public Color	luckDieColor = Color.gray;
	public Color	playerDieColor = Color.gray;
	public Color	enemyDieColor = Color.gray;
	
	/// <summary>
	/// Outcome of the latest luck roll. It is held in a field because showLuckStep1 and
	/// showLuckStep2 run later through Invoke and read it then.
	/// </summary>
	private bool playerLucky = false;
	
	public BBDieViewer playerDice1;
	public BBDieViewer playerDice2;
	public BBDieViewer enemyDice1;
	public BBDieViewer enemyDice2;
	
	private int	playerSkill;
	/// <summary>
	/// Base skill plus the best weapon, without the config offset. checkForRoundBasedConfigUpdate
	/// rebuilds playerSkill from it, so a changed offset replaces the old one instead of being
	/// added on top.
	/// </summary>
	private int	playerInitialSkillPlusWeapon;
	private int	enemySkill;
	
	private int	playerRollTotal;
	private int	enemyRollTotal;
	
	private int	playerStamina;
	private int playerLuck;
	private int	enemyStamina;
	private string enemyID;
	
	public GameObject enemySlash;
	public GameObject playerSlash;
	
	public float diceScaleFactor = 0.5f;
	
	/// <summary>
	/// Position in storyLink.enemies of the enemy being fought. The fight ends in a win only when
	/// the enemy at the last index is beaten.
	/// </summary>
	private int	enemyIndex;
	/// <summary>
	/// Raised once per resolved attack in showContinuePopup. It selects per-round config updates,
	/// drives the max-round draw rule and gates the escape button. The hit counters count rounds
	/// won by each side and feed the draw rules.
	/// </summary>
	private int roundCount = 0;
	private int enemyHit = 0;
	private int playerHit = 0;
	
	/// <summary>
	/// Outcome suffix passed to storyLink.pickupLinkItem in applyResultsToCharacter. It is
	/// overwritten with ESCAPE, LOSE, WIN or DRAW as the fight resolves.
	/// </summary>
	private string linkItemSuffix = "WIN";
	
	// Use this for initialization
	public void Start () {
		// Scene lookups are deferred: the object registers for late load, and the lookups happen
		// in lateLoad.
		BBNotificationServer.instance.registerForLateLoad( gameObject );
	}
	

	public void lateLoad() {

		// The sound object is searched for only when none is already assigned.
		if (soundFX == null) {
			soundFX = GameObject.Find("SoundFX");
		}
		
		diceThrower = GameObject.Find( "DiceThrower" ).GetComponent<BBDiceThrower>();
		masterLayout = GameObject.FindGameObjectWithTag( "masterLayout" ).GetComponent<BBMasterLayout>();
		// If either lookup fails, the method logs and returns before resetDice runs, so the sheet
		// is left as it was.
		if( diceThrower == null ) {
			Debug.Log("CANNOT FIND DiceThrower!!");
			return;
		}
		if( masterLayout == null ) {
			Debug.Log("CANNOT FIND masterLayout!!");
			return;
		}
		
		// Hides dice, slashes and result labels so the combat sheet starts blank.
		resetDice();
	}
	
	/// <summary>
	/// Labels show the cached combat fields, not live inventory values. The next-enemy name appears
	/// only when a later enemy exists. Example: with three enemies and enemyIndex 1, it shows the
	/// name of enemies[2]; at index 2 both next-enemy labels stay hidden.
	/// </summary>
	public void updateLabels() {
		characterStaminaLabel.text = "" + playerStamina;
		characterSkillLabel.text = "" + playerSkill;
		characterLuckLabel.text = "" + playerLuck;
		
		// The name is delivered by SendMessage to a setLabelContent receiver on the label's
		// object. DontRequireReceiver avoids an error if no receiver exists.
		enemyNameLabel.gameObject.SendMessage("setLabelContent", enemyRecord["name"] as string ,SendMessageOptions.DontRequireReceiver );
		enemyStaminaLabel.text = "" + enemyStamina;
		enemySkillLabel.text = "" + enemySkill;
		
		nextEnemyTitle.gameObject.SetActive(false);
		nextEnemyName.gameObject.SetActive(false);
		if( enemyIndex < ((storyLink.enemies).Count-1) ) {
			nextEnemyTitle.gameObject.SetActive(true);
			nextEnemyName.gameObject.SetActive(true);
			string nextEnemyID = storyLink.enemies[enemyIndex+1] as string;
			Hashtable nextEnemyRecord = BBGameController.instance.book.gameObjectWithID( nextEnemyID );
			nextEnemyName.gameObject.SendMessage("setLabelContent", nextEnemyRecord["name"] as string ,SendMessageOptions.DontRequireReceiver );
		}
		
	}
	
	/// <summary>
	/// Returns the sheet to its pre-roll look. Because it also zeroes
	/// specialCaseSkillPowerAdjustment, it must run before adjustAttackPowerSpecialCases in each
	/// round, which playerAttackAction ensures by calling it first.
	/// </summary>
	public void resetDice() {
		enemySlash.SetActive(false);
		playerSlash.SetActive(false);
		nextEnemyTitle.gameObject.SetActive(false);
		nextEnemyName.gameObject.SetActive(false);
		
		UISprite sprite = playerSlash.GetComponent<UISprite>();
		sprite.color = Color.grey;
		
		sprite = enemySlash.GetComponent<UISprite>();
		sprite.color = Color.grey;
		
		playerDice1.setDieColor( playerDieColor );
		playerDice2.setDieColor( playerDieColor );
		enemyDice1.setDieColor( enemyDieColor );
		enemyDice2.setDieColor( enemyDieColor );
		
		playerDice1.gameObject.SetActive( false );
		playerDice2.gameObject.SetActive( false );
		enemyDice1.gameObject.SetActive( false );
		enemyDice2.gameObject.SetActive( false );
		
		enemyAttackPowerLabel.gameObject.SetActive( false );
		playerAttackPowerLabel.gameObject.SetActive( false );
		
		playerSpecialEffectLabel.gameObject.SetActive( false );
		
		luckyTitle.gameObject.SetActive( false );
		luckyOrUnlucky.gameObject.SetActive( false );
		luckyNote.gameObject.SetActive( false );
				
		enemyAttackPower.text = string.Empty;
		playerAttackPower.text = string.Empty;
		playerSpecialEffectLabel.text = string.Empty;
		
		playerSkillRollText.text = string.Empty;
		playerSkillRollNumbers.text = string.Empty;
		enemySkillRollText.text = string.Empty;
		enemySkillRollNumbers.text = string.Empty;
		
		specialCaseSkillPowerAdjustment = 0;
	}
	
	/// <summary>
	/// Carrying WeaponSkillEffect adds 1 to attack power but not to playerSkill, so step 3 can show
	/// it as a separate term. It runs before the two powers are compared, so it can turn a tie into
	/// a player hit.
	/// </summary>
	public void adjustAttackPowerSpecialCases() {
		if( character.inventoryItemQuantity("WeaponSkillEffect") > 0 ) {
			playerSpecialEffectLabel.gameObject.SendMessage("setLabelContentKey", "ffcombat weapon skill label" ,SendMessageOptions.DontRequireReceiver );
			playerAttack += 1; 
			specialCaseSkillPowerAdjustment = 1;
		}
	}
	
	/// <summary>
	/// Called only in a round the enemy wins, after the damage is taken. The shield has a 50%
	/// chance to give 1 stamina back; with "ffenemy damage" at 2 the net loss becomes 1. Every hit
	/// from the enemy with ID Werewolf adds one HitByWerewolf item.
	/// </summary>
	public void adjustDamageSpecialCases() {
		if( character.inventoryItemQuantity("EmperorsShield") > 0 ) {
			if( UnityEngine.Random.value >= 0.5f ) {
				// Player blocked enemy hit!
				playerSpecialEffectLabel.gameObject.SendMessage("setLabelContentKey", "ffcombat emperor shield label" ,SendMessageOptions.DontRequireReceiver );
				playerStamina += 1;
				emperorShieldDidBlock = true;
			}
			else {
				emperorShieldDidBlock = false;
			}
		}
		
		if( "Werewolf" == enemyID ) {
			character.pickupItemWithID( "HitByWerewolf", 1 );
		}
	}
	
	/// <summary>
	/// Drops one WeaponSkillEffect when combat ends, so a single unit lasts for one combat.
	/// </summary>
	public void combatFinishedSpecialCases() {
		if( character.inventoryItemQuantity("WeaponSkillEffect") > 0 ) {
			character.dropItemWithID("WeaponSkillEffect",1);
		}
	}
	
	/// <summary>
	/// Entry point of a fight. Stamina, luck and skill are inventory quantities whose item IDs come
	/// from config keys.
	/// </summary>
	public void startCombat( BBCombatLink theLink ) {
		
		storyLink = theLink;
		character = BBGameController.instance.character;
		
		playerStamina = character.inventoryItemQuantity( BBConfigManager.instance.stringForKey("stamina gameID") );
		playerLuck = character.inventoryItemQuantity( BBConfigManager.instance.stringForKey("luck gameID") );
		
		playerSkill = character.inventoryItemQuantity( BBConfigManager.instance.stringForKey("skill gameID") );
		// Example: skill 9, best weapon baseValue 2 and "ffplayer skill offset" -1 give
		// playerInitialSkillPlusWeapon 11 and playerSkill 10. With no weapon the skill is used
		// alone.
		BBInventoryItem weapon = character.bestDamage();
		if( weapon != null ) {
			playerSkill += weapon.baseValue;
		}
		playerInitialSkillPlusWeapon = playerSkill;
		playerSkill += BBConfigManager.instance.intForKey( "ffplayer skill offset" );
		
		// setEnemy must run before updateLabels, because updateLabels reads enemyRecord.
		enemyIndex = 0;
		setEnemy(enemyIndex);
		
		roundCount = 0;
		enemyHit = 0;
		playerHit = 0;
		
		resetDice();
		updateLabels();
		
		// Sent to components on this same GameObject, which are expected to display the combat
		// sheet.
		SendMessage("showCombatSheet",SendMessageOptions.DontRequireReceiver);
		
		// The intro popup appears 0.45 seconds later, after the sheet is showing.
		Invoke ( "showStartingPopup", 0.45f );
		
	}
	
	/// <summary>
	/// The parameter hides the field of the same name. If the record is missing, the method logs
	/// and returns, so the previous enemy's stamina and skill values stay in place.
	/// </summary>
	public void setEnemy( int enemyIndex ) {
		enemyID = storyLink.enemies[enemyIndex] as string;
		enemyRecord = BBGameController.instance.book.gameObjectWithID( enemyID );
		if( enemyRecord == null ) {
			Debug.Log("CANNOT FIND ENEMY! "+enemyID);
			return;
		}
		
		enemyStamina = BBSystemHelper.intFromHashObject(  enemyRecord["lifeValue"] );
		
		// if combat restarts (save/pause), see if we left off with an enemy mid-combat...
		if( BBConfigManager.instance.boolForKey("combat continues from previous") ) {
			// Resumes a fight left unfinished. applyResultsToCharacter stores remaining stamina in
			// this hidden item. Example: lifeValue 8 and a stored quantity of 3 start this enemy
			// at 3.
			string key = "BBPreviousCombatStamina_" + enemyID;
			if( character.carryingItem( key ) ) enemyStamina = character.inventoryItemQuantity( key );
		}
		
		// Unlike checkForRoundBasedConfigUpdate, this does not clamp the result at 0.
		enemySkill = BBSystemHelper.intFromHashObject( enemyRecord["attackValue"] );
		enemySkill += BBConfigManager.instance.intForKey( "ffenemy skill offset" );
	}
	
	public void playSlash() {
		BBNotificationServer.instance.postNotification( "BBPlayCombatHit" );
	}
	
	/// <summary>
	/// addAttackButton resets the button count to 1, so it must come before the buttons that
	/// append.
	/// </summary>
	public void showStartingPopup() {
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( BBConfigManager.instance.stringForKey("ff combat intro") );
		addAttackButton();
		addEscapeButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	/// <summary>
	/// Reached from checkWin while enemies remain. Player stamina, luck and roundCount carry over
	/// to the new enemy. The config text's &lt;name1&gt; and &lt;name2&gt; become the beaten
	/// enemy's name and the new enemy's name.
	/// </summary>
	public void showNextEnemy() {
		string lastName = enemyRecord["name"] as string;
		
		enemyIndex++;
		setEnemy(enemyIndex);
		
		string currentName = enemyRecord["name"] as string;
		
		string content = BBConfigManager.instance.stringForKey("ff combat next enemy");
		content = content.Replace( "<name1>",lastName );
		content = content.Replace( "<name2>",currentName );
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( content );
		addAttackButton();
		addEscapeButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	/// <summary>
	/// Runs after each attack animation. Win is checked before lose and lose before draw, and each
	/// check shows its own popup and returns true. Otherwise the popup reflects who won the round;
	/// a tie shows the miss text with no luck button.
	/// </summary>
	public void showContinuePopup() {
		Debug.Log("show continue popup");
		
		diceThrower.reset(); // hide the dice!
		roundCount++;
		checkForRoundBasedConfigUpdate();
		if( checkWin() ) return;
		if( checkLose() ) return;
		if( checkDraw() ) return;
		
		if( playerAttack > enemyAttack ) {
			// player hits
			showPlayerHitContinue();
		}
		else if( enemyAttack > playerAttack ) {
			// enemy hits
			showEnemyHitContinue();
		}
		else {
			// draw
			string content = BBConfigManager.instance.stringForKey("ff combat miss");
			BBUIPopupPanel.sharedPopupPanel.setPopupContents( content );
			addAttackButton();
			addEscapeButton();
			BBUIPopupPanel.sharedPopupPanel.showPopup();
		}
		
	}
	
	/// <summary>
	/// The key is built from the round number, e.g. round 3 reads "ffcombat config update round 3".
	/// When the lookup yields null nothing changes. Otherwise the JSON entries become temporary
	/// config values, and both skills are rebuilt from their base values with the new offsets and
	/// clamped at 0.
	/// </summary>
	public void checkForRoundBasedConfigUpdate() {
		string key = "ffcombat config update round "+roundCount;
		string JSON = BBConfigManager.instance.stringForKey(key);
		if( JSON == null ) {
			// no updates needed for this round!
			return;
		}
		Hashtable updatedValues = (Hashtable)BBJSONParser.JsonDecode( JSON );

		BBConfigManager.instance.addTempConfigEntries( updatedValues );
		
		playerSkill = playerInitialSkillPlusWeapon;
		playerSkill += BBConfigManager.instance.intForKey( "ffplayer skill offset" );
		if( playerSkill < 0 ) playerSkill = 0;
		
		enemySkill = BBSystemHelper.intFromHashObject( enemyRecord["attackValue"] );
		enemySkill += BBConfigManager.instance.intForKey( "ffenemy skill offset" );
		if( enemySkill < 0 ) enemySkill = 0;		
	}
	
	/// <summary>
	/// Escaping costs the same stamina as an enemy hit, taken at once. The player's slash is
	/// forced, the message follows at 0.45 seconds and the fade at 0.5 seconds.
	/// </summary>
	public void combatEscape() {
		diceThrower.reset();
		int damageOnEscape = BBConfigManager.instance.intForKey( "ffenemy damage" );
		playerStamina -= damageOnEscape;
		updateLabels();
		showSlash( true );
		Invoke( "combatEscapeStep0",0.45f);
		Invoke( "fadeSlash", 0.5f );
	}
	
	/// <summary>
	/// The suffix is set to ESCAPE before checkLose, so if the escape damage leaves stamina at 0 or
	/// below, checkLose overwrites it with LOSE and no escape button is shown.
	/// </summary>
	public void combatEscapeStep0() {
		
		int damageOnEscape = BBConfigManager.instance.intForKey( "ffenemy damage" );
		string insert = ""+damageOnEscape;
		string content = BBConfigManager.instance.stringForKey("ff combat run");
		content = content.Replace( "<insert>", insert );
		content = content.Replace( "<name>", enemyRecord["name"] as string );
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( content );
		
		linkItemSuffix = "ESCAPE";
		
		if( checkLose() ) return;
	
		Invoke( "combatEscapeStep1", 0.5f );
	}
	
	/// <summary>
	/// A single OK button that ends the fight through finalTap.
	/// </summary>
	public void combatEscapeStep1() {
		
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey("ff combat run ok") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "finalTap", gameObject );
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
	}
	
	
	/// <summary>
	/// Lose means stamina at 0 or below. The true result tells callers to stop, because this popup
	/// replaces whatever they would have shown.
	/// </summary>
	public bool checkLose() {
		
		if( playerStamina > 0 ) return false;
		
		
		linkItemSuffix = "LOSE";
		string content = BBConfigManager.instance.stringForKey("ff combat lose");
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( content );
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey("ff combat lose ok") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "finalTap", gameObject );
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
		return true;
	}
	
	/// <summary>
	/// Also returns true when it only advances to the next enemy, so callers stop and the
	/// next-enemy popup stands.
	/// </summary>
	public bool checkWin() {
		
		if( enemyStamina > 0 ) return false;
		
		// the enemy is beaten: a later fight does not resume the stamina stored for it
		if( character.inventoryItem( "BBPreviousCombatStamina_"+enemyID ) != null ) character.inventoryItem( "BBPreviousCombatStamina_"+enemyID ).resetQuantity( 0 );
		
		// The suffix is set to WIN even when more enemies follow; the next enemy's outcome can
		// overwrite it later.
		linkItemSuffix = "WIN";
		
		if( enemyIndex < ((storyLink.enemies).Count-1) ) {
			showNextEnemy();
			return true;
		}
		
		string content = BBConfigManager.instance.stringForKey("ff combat win");
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( content );
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey("ff combat win ok") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "finalTap", gameObject );
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
		return true;
	}
	
	/// <summary>
	/// Draw rules are checked in this order, and the first one that matches wins. Each of the three
	/// numeric limits applies only when it is above 0. Example: with "ffcombat min enemy life" 2,
	/// an enemy reduced to 2 stamina ends the fight as a draw. The hit-count rules apply only when
	/// their flags are set.
	/// </summary>
	public bool checkDraw() {
		int maxRounds = BBConfigManager.instance.intForKey("ffcombat max round count");
		if( maxRounds > 0 && roundCount >= maxRounds ) {
			showDraw();
			return true;
		}
		
		int minEnemyLife = BBConfigManager.instance.intForKey("ffcombat min enemy life");
		if( minEnemyLife > 0 && enemyStamina <= minEnemyLife ) {
			showDraw();
			return true;
		}
		
		int minPlayerLife = BBConfigManager.instance.intForKey("ffcombat min player life");
		if( minPlayerLife > 0 && playerStamina <= minPlayerLife ) {
			showDraw();
			return true;
		}
		
		if( BBConfigManager.instance.boolForKey("ffcombat draw when player is damaged") ) {
			int maxPlayerHitCount = BBConfigManager.instance.intForKey("ffcombat player hit count max");
			if( playerHit >= maxPlayerHitCount ) {
				showDraw();
				return true;
			}
		}
		
		if( BBConfigManager.instance.boolForKey("ffcombat draw when enemy is damaged") ) {
			int maxEnemyHitCount = BBConfigManager.instance.intForKey("ffcombat enemy hit count max");
			if( enemyHit >= maxEnemyHitCount ) {
				showDraw();
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Ends the fight with suffix DRAW and a single button that leads to finalTap.
	/// </summary>
	public void showDraw() {
		
		linkItemSuffix = "DRAW";
		string content = BBConfigManager.instance.stringForKey("ff combat draw");
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( content );
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey("ff combat draw ok") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "finalTap", gameObject );
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
	}
	
	/// <summary>
	/// Shown after a round the player won. The luck button is offered so the player can try to
	/// change that round's damage.
	/// </summary>
	public void showPlayerHitContinue() {
		
		string content = BBConfigManager.instance.stringForKey("ff combat do damage");
		content = content.Replace( "<insert>", enemyRecord["name"] as string );

		BBUIPopupPanel.sharedPopupPanel.setPopupContents( content );
		
		addAttackButton();
		addEscapeButton();
		addLuckButton();
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	/// <summary>
	/// Shown after a round the enemy won, with the same buttons as a player hit.
	/// </summary>
	public void showEnemyHitContinue() {

		string content = BBConfigManager.instance.stringForKey("ff combat take damage");
		content = content.Replace( "<insert>", enemyRecord["name"] as string );
		
		// The block note is added once, and the flag is cleared so the next enemy hit starts
		// without it.
		if( emperorShieldDidBlock ) {
			content += " " + BBConfigManager.instance.stringForKey("fod emperor shield did block");
		}
		emperorShieldDidBlock = false;

		BBUIPopupPanel.sharedPopupPanel.setPopupContents( content );
		
		addAttackButton();
		addEscapeButton();
		addLuckButton();
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	/// <summary>
	/// Setting the count to 1 replaces any earlier buttons, so this must be the first button added
	/// to a popup.
	/// </summary>
	public void addAttackButton() {
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey("ff combat attack") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "playerAttackAction", gameObject );
	}
	
	public void addLuckButton() {
		
		// The button is appended only when luck is at least 2.
		if( playerLuck <= 1 ) {
			// always allow the last luck ...
			return;
		}
		
		// The new button goes at index ct, the slot just past the existing ones.
		int ct = BBUIPopupPanel.sharedPopupPanel.buttonCount;
		BBUIPopupPanel.sharedPopupPanel.buttonCount = ct+1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( ct, BBConfigManager.instance.stringForKey("ff combat luck") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( ct, "combatLuck", gameObject );
		
	}
	
	public void addEscapeButton() {

		// Escape needs the config flag. When an escape round is set, the button appears only from
		// that round on. Example: with a limit of 3 it is hidden while roundCount is 0 to 2, which
		// includes the intro popup.
		if( ! BBConfigManager.instance.boolForKey("allowCombatEscape") ) return;
		
		int escapeRoundLimit = BBConfigManager.instance.intForKey("ffcombat escape round");
		if( escapeRoundLimit > 0 && roundCount < escapeRoundLimit ) return;
		
		int ct = BBUIPopupPanel.sharedPopupPanel.buttonCount;
		BBUIPopupPanel.sharedPopupPanel.buttonCount = ct+1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( ct, BBConfigManager.instance.stringForKey("ff combat escape") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( ct, "combatEscape", gameObject );
	}

	/// <summary>
	/// resetDice hides the round's dice, and the two player dice are then recolored to mark a luck
	/// roll. The result always arrives in luckDidFinishWithValues, either directly or from the dice
	/// thrower.
	/// </summary>
	public void combatLuck() {

		resetDice();
		
		playerDice1.setDieColor( luckDieColor );
		playerDice2.setDieColor( luckDieColor );
		
		// QUICK DICE?
		if( PlayerPrefs.GetInt( "BBQuickdiceOn", 0 ) == 1 ) {
			luckDidFinishWithValues( BBRollLink.randomDiceValues( 2 ) );
		}
		else {
			// The thrower sends the named message to this object when its dice stop.
			diceThrower.rollDelegate = gameObject;
			diceThrower.delegateMessage = "luckDidFinishWithValues";

			diceThrower.setDiceColor(  luckDieColor, 0 );
			diceThrower.setDiceColor(  luckDieColor, 1 );
			
			diceThrower.throwDice(2);
		
		}
		
	}
	
	/// <summary>
	/// Starts a new round. Results 0 and 1 belong to the player and 2 and 3 to the enemy, matching
	/// the colors set below.
	/// </summary>
	public void playerAttackAction() {
		
		resetDice();
		updateLabels();
		
		// QUICK DICE?
		if( PlayerPrefs.GetInt( "BBQuickdiceOn", 0 ) == 1 ) {
			rollDidFinishWithValues( BBRollLink.randomDiceValues( 4 ) );
		}
		else {
			diceThrower.rollDelegate = gameObject;
			diceThrower.delegateMessage = "rollDidFinishWithValues";
			
			diceThrower.setDiceColor(  playerDieColor, 0 );
			diceThrower.setDiceColor(  playerDieColor, 1 );
			diceThrower.setDiceColor(  enemyDieColor, 2 );
			diceThrower.setDiceColor(  enemyDieColor, 3 );
			
			diceThrower.throwDice(4);
		
		}
		
	}
	
	/// <summary>
	/// Lucky means the two-dice sum is at most current luck, and luck then drops by 1 either way.
	/// Example: luck 7 and a roll of 3+4=7 is lucky, leaving luck at 6. The result is then revealed
	/// in three timed steps.
	/// </summary>
	public void luckDidFinishWithValues( ArrayList rolledResults ) {
		
		int combatLuckResult = ( (int)rolledResults[0] + (int)rolledResults[1] );
		
		setDieToValue(playerDice1, (int)rolledResults[0] );
		setDieToValue(playerDice2, (int)rolledResults[1] );
		
		playerLucky = false;
		if( combatLuckResult <= playerLuck ) {
			playerLucky = true;
		}
		
		playerLuck--;
		
		luckyTitle.gameObject.SetActive(true);
		Invoke( "showLuckStep1", 0.25f );
		Invoke( "showLuckStep2", 0.45f );
		Invoke( "showLuckStep3", 0.85f );
		
	}
	
	public void showLuckStep1() {
		
		luckyOrUnlucky.gameObject.SetActive(true);
		if( playerLucky ) {
			luckyOrUnlucky.text = BBConfigManager.instance.stringForKey("luck lucky");
		}
		else {
			luckyOrUnlucky.text = BBConfigManager.instance.stringForKey("luck unlucky");
		}
		
		
	}
	
	public void showLuckStep2() {
		
		luckyNote.gameObject.SetActive(true);
		string content = string.Empty;
		int damage = 0;
		string insert = string.Empty;
		
		// Uses the last round's attack powers. A lucky player hit takes "fflucky attack offset"
		// more stamina from the enemy. On a tied round none of the four cases applies and the
		// popup text stays empty.
		if( playerAttack > enemyAttack && playerLucky ) {
			Invoke( "showSlash", 0.1f );
			Invoke( "fadeSlash", 0.25f );
			damage = BBConfigManager.instance.intForKey("fflucky attack offset");
			insert = ""+damage;
			enemyStamina -= damage;
			luckyNote.text = BBConfigManager.instance.stringForKey("lucky combat note enemy hit");
			content = BBConfigManager.instance.stringForKey("lucky combat popup enemy hit");
			content = content.Replace( "<insert>", insert );
		}
		// An unlucky player hit gives the enemy back "ffunlucky attack offset" stamina.
		if( playerAttack > enemyAttack && ! playerLucky ) {
			luckyNote.text = BBConfigManager.instance.stringForKey("unlucky combat note enemy hit");
			damage = BBConfigManager.instance.intForKey("ffunlucky attack offset");
			insert = ""+damage;
			enemyStamina += damage;
			content = BBConfigManager.instance.stringForKey("unlucky combat popup enemy hit");
			content = content.Replace( "<insert>", insert );
		}
		
		// A lucky roll after an enemy hit gives the player back "fflucky defend offset" stamina.
		if( enemyAttack > playerAttack && playerLucky ) {
			luckyNote.text = BBConfigManager.instance.stringForKey("lucky combat note player hit");
			damage = BBConfigManager.instance.intForKey("fflucky defend offset");
			insert = ""+damage;
			playerStamina += damage;
			content = BBConfigManager.instance.stringForKey("lucky combat popup player hit");
			content = content.Replace( "<insert>", insert );
		}
		// An unlucky roll after an enemy hit takes "ffunlucky defend offset" more stamina. Player
		// stamina is not clamped here; checkLose treats values at or below 0 as a loss.
		if( enemyAttack > playerAttack && ! playerLucky ) {
			Invoke( "showSlash", 0.1f );
			Invoke( "fadeSlash", 0.25f );
			luckyNote.text = BBConfigManager.instance.stringForKey("unlucky combat note player hit");
			damage = BBConfigManager.instance.intForKey("ffunlucky defend offset");
			insert = ""+damage;
			playerStamina -= damage;
			content = BBConfigManager.instance.stringForKey("unlucky combat popup player hit");
			content = content.Replace( "<insert>", insert );
		}
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( content );
		
	}
	
	/// <summary>
	/// Repeats the win/lose/draw checks but does not advance roundCount or apply round config. No
	/// luck button is added, so a round's result can be tested for luck only once.
	/// </summary>
	public void showLuckStep3() {
		
		diceThrower.reset(); // hide the dice!
		if( checkWin() ) return;
		if( checkLose() ) return;
		if( checkDraw() ) return;
		
		addAttackButton();
		addEscapeButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	
	/// <summary>
	/// Attack power is skill plus two dice. Example: skill 10 with a roll of 7 against enemy skill
	/// 8 with a roll of 9 gives 17 each, a tie, so neither side is damaged.
	/// </summary>
	public virtual void rollDidFinishWithValues( ArrayList rolledResults ) {

		playerRollTotal = ( (int)rolledResults[0] + (int)rolledResults[1] );
		enemyRollTotal = ( (int)rolledResults[2] + (int)rolledResults[3] );
		
		setDieToValue(playerDice1, (int)rolledResults[0] );
		setDieToValue(playerDice2, (int)rolledResults[1] );
		setDieToValue(enemyDice1, (int)rolledResults[2] );
		setDieToValue(enemyDice2, (int)rolledResults[3] );
		
		enemyAttackPowerLabel.gameObject.SetActive( true );
		playerAttackPowerLabel.gameObject.SetActive( true );
		
		playerSpecialEffectLabel.gameObject.SetActive( true );
		
		playerAttack = playerSkill + playerRollTotal;
        enemyAttack = enemySkill + enemyRollTotal;
		
		adjustAttackPowerSpecialCases();
		
		if( playerAttack > enemyAttack ) {
			// player wins this round ... subtract some life from enemy
			int damage = BBConfigManager.instance.intForKey("ffplayer damage");
			enemyStamina -= damage;
			enemyHit++;
		}
		
		if( enemyAttack > playerAttack ) {
			// enemy wins round ...
			
			int dmg = BBConfigManager.instance.intForKey("ffenemy damage");
			// A carried damage-nullifier item is used up in place of the damage. playerHit still
			// counts the round against the player.
			int dmgNull = character.inventoryItemQuantity( BBConfigManager.instance.stringForKey("combat damage nullifier gameID") );
			if( dmgNull > 0 ) {
				character.dropItemWithID( BBConfigManager.instance.stringForKey("combat damage nullifier gameID"), 1 );
				// let the enemy still get the hit counted ...
			} // else enemy damages player!
			else playerStamina -= dmg;
		
			playerHit++;
			
			adjustDamageSpecialCases();
			// The clamp runs after adjustDamageSpecialCases, so a shield block applies before
			// stamina is floored at 0.
			if( playerStamina < 0 ) playerStamina = 0;
		}

		// Animation timeline: number steps at 0.25, 0.45 and 0.65 seconds, then the slash at 0.85
		// seconds.
		Invoke( "showAttackPowerStep1", 0.25f );
		Invoke( "showAttackPowerStep2", 0.45f );
		Invoke( "showAttackPowerStep3", 0.65f );
		Invoke( "showSlash", 0.85f );
		
		// In pause mode the fade and continue popup wait for the next input event instead of fixed
		// timers.
		if( BBScreenShotController.instance.pauseCombat ) {
			// wait for the next input after the slash...
			BBAnimationHelper.playOnNextInputEvent( ()=>{
				Invoke( "fadeSlash",0.01f );
				Invoke( "showContinuePopup", 0.05f );
			} );
		}
		else {
			// advance automatically in two beats ...
			Invoke( "fadeSlash", 1.15f );
			Invoke( "showContinuePopup", 1.2f );
		}
		
	}
	
	public void showAttackPowerStep1() {
		
		playerSkillRollText.text = BBConfigManager.instance.stringForKey("skill plus roll step 1");
		playerSkillRollNumbers.text = "" + playerSkill;
		// Both sides share the step caption, so the enemy's caption copies the player's.
		enemySkillRollText.text = playerSkillRollText.text;
		enemySkillRollNumbers.text = "" + enemySkill;

	}

	public void showAttackPowerStep2() {
		
		playerSkillRollText.text = BBConfigManager.instance.stringForKey("skill plus roll step 2");
		playerSkillRollNumbers.text = "" + playerSkill + " + " + playerRollTotal;
		enemySkillRollText.text = playerSkillRollText.text;
		enemySkillRollNumbers.text = "" + enemySkill + " + " + enemyRollTotal;
		
	}

	public void showAttackPowerStep3() {
		
		playerSkillRollText.text = BBConfigManager.instance.stringForKey("skill plus roll step 3");
		// The extra term appears only when adjustAttackPowerSpecialCases added to the player's
		// attack this round.
		if( specialCaseSkillPowerAdjustment > 0 ) {
			playerSkillRollNumbers.text = "" + playerSkill + " + " + playerRollTotal + " + " + specialCaseSkillPowerAdjustment + " =";
		}
		else {
			playerSkillRollNumbers.text = "" + playerSkill + " + " + playerRollTotal + " =";
		}
		enemySkillRollText.text = playerSkillRollText.text;
		enemySkillRollNumbers.text = "" + enemySkill + " + " + enemyRollTotal + " =";
		
		playerAttackPower.text = "" + playerAttack;
		enemyAttackPower.text =  "" + enemyAttack;
		
	}
	
	
	public void showSlash() {
		showSlash( false );
	}
	
	/// <summary>
	/// Stamina labels are refreshed first so they change as the slash appears. The slash is drawn
	/// on the side that took the hit. forcePlayerSlash, used by escape, always hits the player's
	/// side; a tie with no forcing shows nothing.
	/// </summary>
	public void showSlash( bool forcePlayerSlash ) {
		
		Color newColor = Color.white;
		newColor.a = 0.0f;
		
		updateLabels();
		
		if( ! forcePlayerSlash && playerAttack > enemyAttack ) {
			
			enemySlash.SetActive(true);
			playSlash();
			
		}
		else if( forcePlayerSlash || enemyAttack > playerAttack ) {
			
			playerSlash.SetActive(true);
			playSlash();
			
		}
	}
	
	/// <summary>
	/// Both slashes are told to fade, whichever one was shown.
	/// </summary>
	public void fadeSlash() {
		enemySlash.SendMessage( "fadeOut", 1.0f, SendMessageOptions.DontRequireReceiver );
		playerSlash.SendMessage( "fadeOut", 1.0f, SendMessageOptions.DontRequireReceiver );
	}
	
	public void setDieToValue( BBDieViewer dieViewer, int rollValue ) {
		dieViewer.gameObject.SetActive(true);
		dieViewer.setDieValue( rollValue );
	}
	
	/// <summary>
	/// Results are applied before the layout is told the roll is complete, so the story continues
	/// with the updated stamina, luck and link item.
	/// </summary>
	public void finalTap() {
		diceThrower.reset();
		SendMessage("hideCombatSheet",SendMessageOptions.DontRequireReceiver);
		
		BBMasterLayout masterLayout = GameObject.FindGameObjectWithTag( "masterLayout" ).GetComponent<BBMasterLayout>();

		applyResultsToCharacter();
		
		masterLayout.rollDidComplete();
		BBNotificationServer.instance.postNotification("BBCrossfadeToBackground");
	}
	
	/// <summary>
	/// Stamina and luck are floored at 0 and written into their inventory items. If the current
	/// enemy still has stamina, it is saved as a hidden item with that quantity, and setEnemy reads
	/// it back when combat resumes. Any existing item under that key is zeroed first. Only the
	/// enemy at the current index is saved.
	/// </summary>
	public void applyResultsToCharacter() {

		storyLink.pickupLinkItem( linkItemSuffix );

		BBInventoryItem staminaItem = character.inventoryItem( BBConfigManager.instance.stringForKey("stamina gameID") );
		BBInventoryItem luckItem = character.inventoryItem( BBConfigManager.instance.stringForKey("luck gameID") );
		
		// make sure stamina & luck are ok amounts
		if( playerStamina < 0 ) playerStamina = 0;
		if( playerLuck < 0 ) playerLuck = 0;
		
		staminaItem.resetQuantity( playerStamina );
		luckItem.resetQuantity( playerLuck );
		
		// special case: uses combat info to continue combat
		if( enemyStamina > 0 ) {
			// if ANY enemy still has stamina, this means combat ended early ...
			// so the enemy that had stamina left needs to stay around...
			string key = "BBPreviousCombatStamina_"+enemyID;
			BBInventoryItem hidden = new BBInventoryItem( key,"hidden",key,enemyStamina,0 );
			if( character.inventoryItem( key ) != null ) character.inventoryItem( key ).resetQuantity( 0 );
			BBGameController.instance.character.pickupItem( hidden );
		}
		
		// Runs last, after all stats are written back.
		combatFinishedSpecialCases();
	}
	
}
