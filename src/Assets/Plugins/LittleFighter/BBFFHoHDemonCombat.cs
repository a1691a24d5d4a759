/*
 * Runs a dice-based combat sheet against the enemies listed on a combat link, one after another.
 * startCombat reads the player's stats from inventory and the first enemy's stats from the book.
 * Each attack rolls five dice, either through the dice thrower or as instant quick dice, and
 * rollDidFinishWithValues settles the damage. It then schedules staged label updates with Invoke,
 * ending in showContinuePopup, which checks win, lose and draw before rebuilding the popup
 * buttons. A luck test changes the outcome of the last round by reusing the stored playerAttack
 * and enemyAttack, and finalTap writes stamina, luck, the outcome link item and any unfinished
 * enemy stamina back to the character.
 */
using UnityEngine;
using System.Collections;


public class BBFFHoHDemonCombat : MonoBehaviour {

	//--- LittleFighter:
	private int playerAttack;
	private int enemyAttack;
	/// <summary>
	/// Is 1 when the weapon-skill item added a point this round, so step 3 can show it in the sum.
	/// resetDice puts it back to 0 before every roll.
	/// </summary>
	private int specialCaseSkillPowerAdjustment;
	
	private BBDiceThrower diceThrower;
	private BBMasterLayout masterLayout;
	private GameObject soundFX;		
	
	
	private BBCharacter character;
	private BBCombatLink storyLink;
	/// <summary>
	/// Book record of the current enemy; its "name", "lifeValue" and "attackValue" entries are read
	/// here.
	/// </summary>
	private Hashtable enemyRecord;
	
	//--- UI: Dynamic Labels:
	//player label is define by inspector.
	public UILabel characterStaminaLabel;
	public UILabel characterSkillLabel;
	public UILabel characterLuckLabel;


	//enemy label is defined by link.
	public UILabel enemyStaminaLabel;
	public UILabel enemyNameLabel;
	public UILabel enemySkillLabel;


	public UILabel playerAttackPower;	
	public UILabel enemyAttackPower;
	
	public UILabel playerAttackPowerLabel;
	public UILabel enemyAttackPowerLabel;
	
	public UILabel playerSpecialEffectLabel;
		
	public UILabel playerSkillRollText;
	public UILabel playerSkillRollNumbers;
	
	public UILabel enemySkillRollText;
	public UILabel enemySkillRollNumbers;


	// luck 
	public UILabel luckyTitle;
	public UILabel luckyOrUnlucky;
	public UILabel luckyNote;
	
	// next enemy text
	public UILabel nextEnemyTitle;
	public UILabel nextEnemyName;
	
	public UILabel whipStatus;
	/// <summary>
	/// Set when the fifth die shows 1 or 2. It has already cost the player one stamina and selects
	/// the whip variants of the popup messages.
	/// </summary>
	private bool whipDidHit;
	
	/// <summary>
	/// Set by adjustDamageSpecialCases and cleared once showEnemyHitContinue has appended its
	/// message.
	/// </summary>
	private bool emperorShieldDidBlock;
	
	//--- UI: Dice:
	public Color luckDieColor = Color.gray;
	
	public Color playerDieColor = Color.gray;
	public Color enemyDieColor = Color.gray;
	public Color whipDieColor = Color.gray;
	
	
	/// DICE
	public BBDieViewer playerDice1;
	public BBDieViewer playerDice2;
	public BBDieViewer enemyDice1;
	public BBDieViewer enemyDice2;
	public BBDieViewer whipDice;
	
	//state
	private int playerSkill;
	private int enemySkill;
	private int playerRollTotal;
	private int enemyRollTotal;
	private int playerStamina;
	private int playerLuck;
	/// <summary>
	/// Result of the latest luck test, read by the staggered showLuckStep methods.
	/// </summary>
	private bool playerLucky;
	private int enemyStamina;	
	/// <summary>
	/// Also forms the key "BBPreviousCombatStamina_" plus this ID under which unfinished enemy
	/// stamina is stored.
	/// </summary>
	private string enemyID;
	
	//decoration:
	public GameObject enemySlash;
	public GameObject playerSlash;
	public GameObject whipSlash;
	
	public float diceScaleFactor = 0.50f;
	
	//--- output:
	private string linkItemSuffix = "WIN";
	

	/// <summary>
	/// Position in storyLink.enemies of the enemy being fought; showNextEnemy advances it.
	/// </summary>
	private int enemyIndex;
	/// <summary>
	/// Goes up once per showContinuePopup and drives round-keyed config updates, the max-round draw
	/// and the escape round.
	/// </summary>
	private int roundCount;
	/// <summary>
	/// Rounds each side lost, for the draw-by-hit-count rules; zeroed in startCombat and kept
	/// across enemies in a sequence.
	/// </summary>
	private int enemyHit;
	private int playerHit;
	
	
	/// <summary>
	/// Registers with the notification server's late-load list; the scene lookups are done in
	/// lateLoad instead.
	/// </summary>
	public void Start () {
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad() {
		if (soundFX == null){
			soundFX = GameObject.Find("SoundFX");
		}
		
		// Every roll, escape and final tap needs both objects; when one is missing the method logs
		// and stops before resetDice.
		diceThrower = GameObject.Find("DiceThrower").GetComponent<BBDiceThrower>();
		masterLayout = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();
		
		if (diceThrower == null) {
			Debug.Log("CANNOT FIND DiceThrower!!");
			return;
		}
		if (masterLayout == null) {
			Debug.Log("CANNOT FIND masterLayout!!");
			return;
		}
		
		resetDice();
		
	}
		
	/// <summary>
	/// Copies the current numbers into the labels. The next-enemy labels show only when another
	/// enemy follows: with three enemies, index 1 shows the name at index 2, while index 2 keeps
	/// them hidden.
	/// </summary>
	public void updateLabels() {
		
		//player:
		characterStaminaLabel.text = "" + playerStamina;		
		characterSkillLabel.text = "" + playerSkill;
		characterLuckLabel.text = "" + playerLuck;
		
		//enemy:
		enemyNameLabel.gameObject.SendMessage("setLabelContent", enemyRecord["name"] as string, SendMessageOptions.DontRequireReceiver);
		enemyStaminaLabel.text = "" + enemyStamina;
		enemySkillLabel.text = "" + enemySkill;
		
		//next enemy
		nextEnemyTitle.gameObject.SetActive(false);
		nextEnemyName.gameObject.SetActive(false);
		if (enemyIndex < storyLink.enemies.Count - 1) {
			nextEnemyTitle.gameObject.SetActive(true);
			nextEnemyName.gameObject.SetActive(true);
			
			string nextEnemyID = storyLink.enemies[enemyIndex+1] as string;
			Hashtable nextEnemyRecord =  BBGameController.instance.book.gameObjectWithID(nextEnemyID);
			
			nextEnemyName.gameObject.SendMessage("setLabelContent", nextEnemyRecord["name"] as string, SendMessageOptions.DontRequireReceiver);
		}
			
	}
	

	//Right now all this does is make sure the slash is turned off and the totals are gone.
	public void resetDice() {
		enemySlash.SetActive(false);
		playerSlash.SetActive(false);
		whipSlash.SetActive(false);
		nextEnemyTitle.gameObject.SetActive(false);
		nextEnemyName.gameObject.SetActive(false);
		
		// Slash sprites go back to grey so a previous tint does not carry into the next round.
		UISprite playerTint = playerSlash.GetComponent<UISprite>();
		playerTint.color = Color.grey;
		
		UISprite enemyTint = enemySlash.GetComponent<UISprite>();
		enemyTint.color = Color.grey;
		
		UISprite whipTint = whipSlash.GetComponent<UISprite>();
		whipTint.color = Color.grey;
		
		// Re-tints the viewers to their default colours, undoing the luck colour set by
		// combatLuck.
		playerDice1.setDieColor(playerDieColor);
		playerDice2.setDieColor(playerDieColor);
		enemyDice1.setDieColor(enemyDieColor);
		enemyDice2.setDieColor(enemyDieColor);
		whipDice.setDieColor(whipDieColor);
		
		
		playerDice1.gameObject.SetActive(false);
		playerDice2.gameObject.SetActive(false);
		enemyDice1.gameObject.SetActive(false);
		enemyDice2.gameObject.SetActive(false);
		whipDice.gameObject.SetActive(false);
	

		enemyAttackPowerLabel.gameObject.SetActive(false);
		playerAttackPowerLabel.gameObject.SetActive(false);
		playerSpecialEffectLabel.gameObject.SetActive(false);
		
		luckyTitle.gameObject.SetActive(false);
		luckyOrUnlucky.gameObject.SetActive(false);
		luckyNote.gameObject.SetActive(false);
		
		whipStatus.text = "";
		
		//NOTE: just because they are hidden doesn't mean you are done.  
		// .text = "" would make the area visibly hide.
		enemyAttackPower.text = "";
		playerAttackPower.text = "";
		
		playerSpecialEffectLabel.text = "";
		
		playerSkillRollText.text = "";
		playerSkillRollNumbers.text = "";
		
		enemySkillRollText.text = "";
		enemySkillRollNumbers.text = "";
		
		// Cleared here so a bonus from an earlier round is never shown;
		// adjustAttackPowerSpecialCases must set it again each round.
		specialCaseSkillPowerAdjustment = 0;
	}
	
	
	/// <summary>
	/// Called after playerAttack is computed and before the comparison, so the extra point can flip
	/// a round: a 15 to 15 tie becomes 16 to 15, a player hit.
	/// </summary>
	public void adjustAttackPowerSpecialCases () {
		int powerCount = character.inventoryItemQuantity("WeaponSkillEffect");

		if (powerCount > 0) {
			playerSpecialEffectLabel.gameObject.SendMessage("setLabelContentKey", "ffcombat weapon skill label", SendMessageOptions.DontRequireReceiver);
			playerAttack += 1;
			specialCaseSkillPowerAdjustment = 1;
		}
	}
	

	    
	/// <summary>
	/// With an emperor's shield in inventory, Random.value of at least 0.5 returns one stamina
	/// after enemy damage, roughly half the time. Without the shield the flag is left unchanged.
	/// </summary>
	public void adjustDamageSpecialCases () {
		int emperorShieldCount = character.inventoryItemQuantity("EmperorsShield");
		if (emperorShieldCount > 0) {
			float shieldRand = Random.value;
	        if (shieldRand >= 0.5f) {
	            playerSpecialEffectLabel.gameObject.SendMessage("setLabelContentKey", "ffcombat emperor shield label", SendMessageOptions.DontRequireReceiver);
	            //--- this added back to stamina.
	            playerStamina += 1;
	            emperorShieldDidBlock = true;
	            Debug.Log("SHIELD DID BLOCK!!");
	        }  else {
	            emperorShieldDidBlock = false;
	        }
		}
		
		
	}
	

	    /// <summary>
	    /// Consumes one WeaponSkillEffect when the fight ends, so each item gives its attack bonus
	    /// for a single combat.
	    /// </summary>
	    public void combatFinishedSpecialCases () {
	        int powerCount = character.inventoryItemQuantity("WeaponSkillEffect");
	        if (powerCount > 0) {
	            character.dropItemWithID("WeaponSkillEffect", 1);
	        }
	    }

	
	// UI Flow:
	public void startCombat(BBCombatLink theLink) {
		storyLink = theLink;
		
		
		
		character = BBGameController.instance.character;
		playerStamina = character.inventoryItemQuantity(BBConfigManager.instance.stringForKey("stamina gameID"));
		playerLuck = character.inventoryItemQuantity(BBConfigManager.instance.stringForKey("luck gameID"));
		playerSkill = character.inventoryItemQuantity(BBConfigManager.instance.stringForKey("skill gameID"));
		playerSkill += BBConfigManager.instance.intForKey("ffplayer skill offset");
		
		BBInventoryItem weapon = character.bestDamage();
		if (weapon != null) {
			playerSkill += weapon.baseValue;
		}
		
		enemyIndex = 0;		
		setEnemy(enemyIndex);
		
		roundCount = 0;
		enemyHit = 0;
		playerHit = 0;
				
		resetDice();
		updateLabels();
		
		SendMessage("showCombatSheet",SendMessageOptions.DontRequireReceiver);


		// The intro popup is delayed 0.45 seconds, after the combat sheet has been told to show.
		Invoke("showStartingPopup", 0.45f);
	}
	
	/// <summary>
	/// The parameter hides the field of the same name. Enemy stamina comes from "lifeValue",
	/// possibly replaced by stamina saved from an unfinished earlier fight. If the record is
	/// missing, the method logs and returns before touching stamina or skill.
	/// </summary>
	public void setEnemy(int enemyIndex) {
		enemyID = storyLink.enemies[enemyIndex] as string;
		enemyRecord = BBGameController.instance.book.gameObjectWithID(enemyID);
		if (enemyRecord == null) {
			Debug.Log("CANNOT FIND ENEMY! " + enemyID);
			return;
		}
		enemyStamina = BBSystemHelper.intFromHashObject(enemyRecord["lifeValue"]);
		
		//This feature allows combat to continue from one sheet to the next.
		//the problem is that when the player continues, the links again take their value from the reference sheet.
		//This allows the information to be stored and read.
		//This is especilly valuable for sectioned frameworks, IE: LittleFighter.
		//
		//The way this works is that the follow-up link looks to see if there are any series of links from a 
		//previous combat, and if so, only shows the combat links that didn't have wins.
		//
		if (BBConfigManager.instance.boolForKey("combat continues from previous")) {
			// This is the hidden item that applyResultsToCharacter writes and checkWin zeroes.
			string tempGameID = "BBPreviousCombatStamina_" + enemyID;
			if (character.carryingItem(tempGameID)) enemyStamina = character.inventoryItemQuantity(tempGameID);
		}
		
		enemySkill = BBSystemHelper.intFromHashObject(enemyRecord["attackValue"]);
		enemySkill += BBConfigManager.instance.intForKey("ffenemy skill offset");

	}


		/// <summary>
		/// Announces a hit through the notification server instead of playing anything here.
		/// </summary>
		public void playSlash(){
			BBNotificationServer.instance.postNotification("BBPlayCombatHit");
		}
	
		/// <summary>
		/// The attack button is added first because addAttackButton sets the button count back to
		/// 1; escape is then appended after it.
		/// </summary>
		public void showStartingPopup(){
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("ff combat intro"));
			addAttackButton();
			addEscapeButton();
			BBUIPopupPanel.sharedPopupPanel.showPopup();
		}
		
		/// <summary>
		/// The old name is taken before setEnemy replaces enemyRecord, and both fill the
		/// &lt;name1&gt; and &lt;name2&gt; placeholders. Player stamina and luck carry over
		/// unchanged to the next enemy.
		/// </summary>
		public void showNextEnemy() {
			
			string oldEnemyName = enemyRecord["name"] as string;
			enemyIndex++;
			setEnemy(enemyIndex);
			string newEnemyName = enemyRecord["name"] as string;
			
			string messageCopy = BBConfigManager.instance.stringForKey("ff combat next enemy");
			messageCopy = messageCopy.Replace("<name1>", oldEnemyName);
			messageCopy = messageCopy.Replace("<name2>", newEnemyName);
			
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(messageCopy);
			addAttackButton();
			addEscapeButton();
			BBUIPopupPanel.sharedPopupPanel.showPopup();
		}
		
	
		/// <summary>
		/// Win is checked before lose, so a round where the player's hit brings the enemy to 0
		/// while the whip brings the player to 0 counts as a win. Draw rules apply only when
		/// neither side is out.
		/// </summary>
		public void showContinuePopup() {
			
			diceThrower.reset();	// this is needed to hide the langouster
			
			roundCount++;
			checkForRoundBasedConfigUpdate();
			
			
			if (checkWin()) {
				return;	
			}
			
			if (checkLose()) {
				return;
			}
			
			if (checkDraw()) {
				return;
			}
			
			
			// Equal attack powers count as a miss for both sides and show the miss message.
			if (playerAttack > enemyAttack) {
				showPlayerHitContinue();
			}else if (enemyAttack > playerAttack) {
				showEnemyHitContinue();
			}else{
				
				
				string needMissMessage = BBConfigManager.instance.stringForKey("ff combat miss");
				if (whipDidHit) {
					needMissMessage = BBConfigManager.instance.stringForKey("ff combat miss whip");
				}
				
				BBUIPopupPanel.sharedPopupPanel.setPopupContents(needMissMessage);
				addAttackButton();
				addEscapeButton();
				BBUIPopupPanel.sharedPopupPanel.showPopup();
			}
		}
		
		/// <summary>
		/// Looks up a key built from the round number, e.g. round 3 gives "ffcombat config update
		/// round 3". It merges the decoded JSON as temporary config, then recomputes both skills
		/// the same way startCombat and setEnemy do, so changed offsets take effect. Stamina is not
		/// recalculated, and when the key is absent the method returns at once.
		/// </summary>
		public void checkForRoundBasedConfigUpdate() {
			string configKey = "ffcombat config update round " + roundCount;
			
			string configString = BBConfigManager.instance.stringForKey(configKey);
			if (configString == null) {
				return;
			}
			
			Hashtable roundConfig = (Hashtable)BBJSONParser.JsonDecode(configString);
			
			BBConfigManager.instance.addTempConfigEntries(roundConfig);
			
			
			playerSkill = character.inventoryItemQuantity(BBConfigManager.instance.stringForKey("skill gameID"));
			playerSkill += BBConfigManager.instance.intForKey("ffplayer skill offset");
			if (character.bestDamage() != null) playerSkill += character.bestDamage().baseValue;
			enemySkill = BBSystemHelper.intFromHashObject(enemyRecord["attackValue"]);
			enemySkill += BBConfigManager.instance.intForKey("ffenemy skill offset");
		}
		
		/// <summary>
		/// Fleeing costs the same "ffenemy damage" as a lost round. Stamina drops before the forced
		/// player slash, the text follows 0.45 seconds later, and the button half a second after
		/// that.
		/// </summary>
		public void combatEscape() {
						
			diceThrower.reset();
			
						
			int damage = BBConfigManager.instance.intForKey("ffenemy damage");
			playerStamina -= damage;
			updateLabels();
			showSlash(true);
			
			Invoke("combatEscapeStep0", 0.45f);			
			Invoke("fadeSlash", 0.50f);
		}
		
		public void combatEscapeStep0(){
			int damage = BBConfigManager.instance.intForKey("ffenemy damage");
			string damageInsert = "" + damage;
			
			string escapeText = BBConfigManager.instance.stringForKey("ff combat run").Replace("<insert>", damageInsert).Replace("<name>", enemyRecord["name"] as string);
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(escapeText);
			// ESCAPE is set before checkLose, so an escape that drops stamina to 0 ends as LOSE
			// instead.
			linkItemSuffix = "ESCAPE";
			
			if (checkLose()) {
				return;
			}
			
			Invoke("combatEscapeStep1", 0.5f);
		}
		
		public void combatEscapeStep1(){
			// A single button leads to finalTap, which ends the combat.
			BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("ff combat run ok"));
			BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "finalTap", gameObject);
			BBUIPopupPanel.sharedPopupPanel.showPopup();
		}
		
		/// <summary>
		/// Stamina of 0 or less is a loss, and the popup is rebuilt with one button leading to
		/// finalTap.
		/// </summary>
		public bool checkLose() {
			if (playerStamina > 0) {
				return false;
			}
			
			linkItemSuffix = "LOSE";
			
			string loseText = BBConfigManager.instance.stringForKey("ff combat lose");
			
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(loseText);		
			BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("ff combat lose ok"));
			BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "finalTap", gameObject);
			BBUIPopupPanel.sharedPopupPanel.showPopup();
			return true;
		}
		
		/// <summary>
		/// On a win, any stored stamina for this enemy is zeroed. If more enemies follow, the
		/// next-enemy popup is shown and true is still returned so callers stop; only the last
		/// enemy gets the final win popup.
		/// </summary>
		public bool checkWin() {
			if (enemyStamina > 0) {
				return false;
			}
			
			//--- the enemy is beaten: a later fight does not resume the stamina stored for it.
			if (character.inventoryItem("BBPreviousCombatStamina_" + enemyID) != null) character.inventoryItem("BBPreviousCombatStamina_" + enemyID).resetQuantity(0);
			
			linkItemSuffix = "WIN";
			
			if (enemyIndex < storyLink.enemies.Count - 1) {
				showNextEnemy();
				return true;
			}
			
			string contents = BBConfigManager.instance.stringForKey("ff combat win");
			
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(contents);
			BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("ff combat win ok"));
			BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "finalTap", gameObject);
			BBUIPopupPanel.sharedPopupPanel.showPopup();
			return true;
		} 
		
		/// <summary>
		/// The first three limits are ignored when their config value is 0 or less. For example, a
		/// max round count of 5 gives a draw when the fifth continue popup makes roundCount 5. The
		/// hit-count rules need their flag set, and a max of 0 then draws on the first check.
		/// </summary>
		public bool checkDraw() {
			int maxRounds = BBConfigManager.instance.intForKey("ffcombat max round count");
			if (maxRounds > 0) {
				if (roundCount >= maxRounds) {
					showDraw();
					return true;
				}
			}
			
			int minEnemy = BBConfigManager.instance.intForKey("ffcombat min enemy life");
			if (minEnemy > 0) {
				if (enemyStamina <= minEnemy) {
					showDraw();
					return true;
				}
			}
			
			int minPlayer = BBConfigManager.instance.intForKey("ffcombat min player life");
			if (minPlayer > 0) {
				if (playerStamina <= minPlayer) {
					showDraw();
					return true;
				}
			}
			
			if (BBConfigManager.instance.boolForKey("ffcombat draw when player is damaged")) {
				int playerHitMax = BBConfigManager.instance.intForKey("ffcombat player hit count max");
				if (playerHit >= playerHitMax) {
					showDraw();
					return true;				
				}
			}
			
			if (BBConfigManager.instance.boolForKey("ffcombat draw when enemy is damaged")) {
				int enemyHitMax = BBConfigManager.instance.intForKey("ffcombat enemy hit count max");
				if (enemyHit >= enemyHitMax) {
					showDraw();
					return true;				
				}
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Sets the DRAW outcome and shows a single button leading to finalTap.
		/// </summary>
		public void showDraw() {
			linkItemSuffix = "DRAW";
			
			
			string contents = BBConfigManager.instance.stringForKey("ff combat draw");
			
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(contents);		
			BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("ff combat draw ok"));
			BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "finalTap", gameObject);
			BBUIPopupPanel.sharedPopupPanel.showPopup();
			
		}
		
		/// <summary>
		/// The key becomes "ff combat do damage whip" when the whip hit. The luck button is offered
		/// after any round with a winner.
		/// </summary>
		public void showPlayerHitContinue() {
			
			string damageConfigID = "ff combat do damage";
			if (whipDidHit) {
				damageConfigID += " whip";
			}
			
			string contents = BBConfigManager.instance.stringForKey(damageConfigID).Replace("<insert>", enemyRecord["name"] as string);
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(contents);
			
			addAttackButton();
			addEscapeButton();
			addLuckButton();
			
			BBUIPopupPanel.sharedPopupPanel.showPopup();
		}
		
		/// <summary>
		/// The shield note is appended only in this popup, and the flag is cleared so it does not
		/// repeat in a later round.
		/// </summary>
		public void showEnemyHitContinue() {
			string damageConfigID = "ff combat take damage";
			if (whipDidHit) {
				damageConfigID += " whip";
			}
			
			string contents = BBConfigManager.instance.stringForKey(damageConfigID).Replace("<insert>", enemyRecord["name"] as string);
            
            if (emperorShieldDidBlock) {
                contents += " " + BBConfigManager.instance.stringForKey("fod emperor shield did block");
            }
            
            emperorShieldDidBlock = false;
			
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(contents);
			addAttackButton();
			addEscapeButton();
			addLuckButton();
			
			BBUIPopupPanel.sharedPopupPanel.showPopup();
		}
		
		/// <summary>
		/// Sets the button count to 1, wiping any earlier buttons, so every popup must call this
		/// before appending luck or escape.
		/// </summary>
		public void addAttackButton() {
			BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("ff combat attack"));
			BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "playerAttackAction", gameObject);
		}
		
		/// <summary>
		/// Luck must be at least 2. The button is added at the current count, so it appears after
		/// whatever is already there.
		/// </summary>
		public void addLuckButton() {
			
			if (playerLuck > 1) {
			
					int luckIndex = BBUIPopupPanel.sharedPopupPanel.buttonCount;
					BBUIPopupPanel.sharedPopupPanel.buttonCount = luckIndex + 1;
					BBUIPopupPanel.sharedPopupPanel.setButtonLabel(luckIndex, BBConfigManager.instance.stringForKey("ff combat luck"));
					BBUIPopupPanel.sharedPopupPanel.setButtonAction(luckIndex, "combatLuck", gameObject);
			}
		}
		
		/// <summary>
		/// With an escape round of 2, escape stays hidden until roundCount reaches 2, so it is
		/// missing from the starting popup, where roundCount is 0.
		/// </summary>
		public void addEscapeButton() {
			//escape button on second page if you were able to on first page.
			if (!BBConfigManager.instance.boolForKey("allowCombatEscape")) {
				return;
			}
			
			int escapeRound = BBConfigManager.instance.intForKey("ffcombat escape round");
			if (escapeRound > 0) {
				if (roundCount < escapeRound) {
					return;
				}
			}
			
			int escapeIndex = BBUIPopupPanel.sharedPopupPanel.buttonCount;
			BBUIPopupPanel.sharedPopupPanel.buttonCount = escapeIndex + 1;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel(escapeIndex, BBConfigManager.instance.stringForKey("ff combat escape"));
			BBUIPopupPanel.sharedPopupPanel.setButtonAction(escapeIndex, "combatEscape", gameObject);
			
		}
		

		/// <summary>
		/// Rolls two dice in the luck colour; with the quick-dice preference on, the animation is
		/// skipped and random values go straight to the handler.
		/// </summary>
		public void combatLuck() {
			resetDice();
			
			playerDice1.setDieColor(luckDieColor);
			playerDice2.setDieColor(luckDieColor);
			
			if (PlayerPrefs.GetInt("BBQuickdiceOn", 0) == 1){
				luckDidFinishWithValues(BBRollLink.randomDiceValues(2));
				return;
			}
			
			diceThrower.rollDelegate = gameObject;
			diceThrower.delegateMessage = "luckDidFinishWithValues";
			
			diceThrower.setDiceColor(luckDieColor, 0);
			diceThrower.setDiceColor(luckDieColor, 1);
			
			diceThrower.throwDice(2);
		}
		
		/// <summary>
		/// Die indices 0 and 1 are the player's, 2 and 3 the enemy's and 4 the whip;
		/// rollDidFinishWithValues reads them in that order.
		/// </summary>
		public void playerAttackAction() {
			resetDice();
			updateLabels();
			
			if (PlayerPrefs.GetInt("BBQuickdiceOn", 0) == 1){
				rollDidFinishWithValues(BBRollLink.randomDiceValues(5));
				return;
			}
			
			diceThrower.rollDelegate = gameObject;
			diceThrower.delegateMessage = "rollDidFinishWithValues";
			
			diceThrower.setDiceColor(playerDieColor, 0);
			diceThrower.setDiceColor(playerDieColor, 1);	
			diceThrower.setDiceColor(enemyDieColor, 2);
			diceThrower.setDiceColor(enemyDieColor, 3);
			diceThrower.setDiceColor(whipDieColor, 4);
			
			diceThrower.throwDice(5);
		}
		
		
		/// <summary>
		/// The player is lucky when the two dice total no more than current luck: with luck 7, a
		/// roll of 3 and 4 is lucky. Luck then drops by one either way, so luck 7 becomes 6.
		/// </summary>
		public void luckDidFinishWithValues(ArrayList rolledResults) {
			
			int luckRollTotal = (int)rolledResults[0] + (int)rolledResults[1];
			setDieToValue(playerDice1, (int)rolledResults[0]); 
			setDieToValue(playerDice2, (int)rolledResults[1]);
			
			playerLucky = false;
			if (luckRollTotal <= playerLuck) {
				playerLucky = true;
			}
            
            playerLuck--;
			
			luckyTitle.gameObject.SetActive(true);
			Invoke("showLuckStep1", 0.25f);
			Invoke("showLuckStep2", 0.45f);
			Invoke("showLuckStep3", 0.85f);
		}
		
		public void showLuckStep1() {
			luckyOrUnlucky.gameObject.SetActive(true);
			if (playerLucky) {
				luckyOrUnlucky.text = BBConfigManager.instance.stringForKey("luck lucky");
			} else {
				luckyOrUnlucky.text = BBConfigManager.instance.stringForKey("luck unlucky");
			}
			
		}
		
		/// <summary>
		/// Uses the previous round's attack powers, so after a tie none of the four cases applies
		/// and the popup text is empty. A lucky hit and an unlucky defence also play a slash.
		/// </summary>
		public void showLuckStep2() {
			
				
			luckyNote.gameObject.SetActive(true);
			string popupString = "";

			int damageAmount = 0;
			string damageAmountString = "";
			
			//lucky strike.
			if (playerAttack > enemyAttack && playerLucky) {
				Invoke("showSlash", 0.1f);
				Invoke("fadeSlash", 0.25f);
				
				damageAmount = BBConfigManager.instance.intForKey("fflucky attack offset");
				damageAmountString = "" + damageAmount;
				// A lucky strike takes "fflucky attack offset" more from the enemy.
				enemyStamina -= damageAmount;
				luckyNote.text = BBConfigManager.instance.stringForKey("lucky combat note enemy hit");
				popupString = BBConfigManager.instance.stringForKey("lucky combat popup enemy hit").Replace("<insert>", damageAmountString);
			}
			//unlucky miss.
			if (playerAttack > enemyAttack && !playerLucky) {
				luckyNote.text = BBConfigManager.instance.stringForKey("unlucky combat note enemy hit");
							
				damageAmount = BBConfigManager.instance.intForKey("ffunlucky attack offset");
				damageAmountString = "" + damageAmount;
				// An unlucky strike gives the enemy back "ffunlucky attack offset" stamina.
				enemyStamina += damageAmount;
				popupString = BBConfigManager.instance.stringForKey("unlucky combat popup enemy hit").Replace("<insert>", damageAmountString);
			}
			
			if (enemyAttack > playerAttack && playerLucky) {
				luckyNote.text = BBConfigManager.instance.stringForKey("lucky combat note player hit");
				
				damageAmount = BBConfigManager.instance.intForKey("fflucky defend offset");
				damageAmountString = "" + damageAmount;
				// A lucky defence returns "fflucky defend offset" to the player.
				playerStamina += damageAmount;
				popupString = BBConfigManager.instance.stringForKey("lucky combat popup player hit").Replace("<insert>", damageAmountString);
			}
			
			if (enemyAttack > playerAttack && !playerLucky) {
				Invoke("showSlash", 0.1f);
				Invoke("fadeSlash", 0.25f);
				
				luckyNote.text = BBConfigManager.instance.stringForKey("unlucky combat note player hit");
				
				damageAmount = BBConfigManager.instance.intForKey("ffunlucky defend offset");
				damageAmountString = "" + damageAmount;
				// An unlucky defence takes "ffunlucky defend offset" more from the player.
				playerStamina -= damageAmount;
				popupString = BBConfigManager.instance.stringForKey("unlucky combat popup player hit").Replace("<insert>", damageAmountString);
			}
			
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(popupString);
		}
		
		/// <summary>
		/// Re-checks the outcome after the luck changes. The rebuilt popup has no luck button, so
		/// one round allows one luck test.
		/// </summary>
		public void showLuckStep3() {
			
			diceThrower.reset();	// this is needed to hide the langouster
			if (checkWin() || checkLose() || checkDraw()) return;

			addAttackButton();
			addEscapeButton();
			BBUIPopupPanel.sharedPopupPanel.showPopup();
		}
		
		/// <summary>
		/// With skill 11 and a roll of 8 the player attacks at 19; against an enemy at 9 plus 7, or
		/// 16, the enemy loses "ffplayer damage". The whip cost applies whatever the comparison.
		/// </summary>
		public virtual void rollDidFinishWithValues(ArrayList rolledResults){
			
			
			playerRollTotal = (int)rolledResults[0] + (int)rolledResults[1];
			setDieToValue(playerDice1, (int)rolledResults[0]); 
			setDieToValue(playerDice2, (int)rolledResults[1]);
			
			enemyRollTotal = (int)rolledResults[2] + (int)rolledResults[3];
			setDieToValue(enemyDice1, (int)rolledResults[2]); 
			setDieToValue(enemyDice2, (int)rolledResults[3]);

			setDieToValue(whipDice, (int)rolledResults[4]); 
			
			// A whip die of 1 or 2 hits, taking one stamina from the player.
			if ((int)rolledResults[4] < 3) {
				whipDidHit = true;
				playerStamina = playerStamina - 1;
			} else {
				whipDidHit = false;
			}
			
			enemyAttackPowerLabel.gameObject.SetActive(true);
			playerAttackPowerLabel.gameObject.SetActive(true);
			playerSpecialEffectLabel.gameObject.SetActive(true);
			
			
			playerAttack = playerSkill + playerRollTotal;
			enemyAttack = enemySkill + enemyRollTotal;
			
			adjustAttackPowerSpecialCases();
			

			if (playerAttack > enemyAttack) {
				int playerDamage = BBConfigManager.instance.intForKey("ffplayer damage");
				enemyStamina -= playerDamage;
				enemyHit++;
			}
			

			
			if (enemyAttack > playerAttack) {
				int enemyDamage = BBConfigManager.instance.intForKey("ffenemy damage");
				
			    //--- check for a damage nullifier.
			    int nullifierCount = character.inventoryItemQuantity(BBConfigManager.instance.stringForKey("combat damage nullifier gameID"));
			    if (nullifierCount > 0) {
			        //--- drop item.
			        character.dropItemWithID(BBConfigManager.instance.stringForKey("combat damage nullifier gameID"), 1);
			        
			    } else {
			        //--- normal combat damage
			        playerStamina -= enemyDamage;
			    }
			    
				playerHit++;
				
				//--- the shield gives back a point of damage, so not when the nullifier took it.
				if (nullifierCount <= 0) adjustDamageSpecialCases();
			}
			
			// Only player stamina is clamped here; enemy stamina may go below 0 and still counts
			// as a win.
			if (playerStamina < 0) {
				playerStamina = 0;
			}
			
			
			
			// Schedule: skill at 0.25 seconds, skill plus roll at 0.45, totals at 0.65, slash at
			// 0.85, fade at 1.15 and the continue popup at 1.2.
			Invoke("showAttackPowerStep1", 0.25f);
			Invoke("showAttackPowerStep2", 0.45f);
			Invoke("showAttackPowerStep3", 0.65f);
			Invoke("showSlash", 0.85f);
			Invoke("fadeSlash", 1.15f);
			Invoke("showContinuePopup", 1.2f);

		}
		
		public void showAttackPowerStep1() {
			playerSkillRollText.text = "skill";
			playerSkillRollNumbers.text = "" + playerSkill;
			
			enemySkillRollText.text = "skill";
			enemySkillRollNumbers.text = "" + enemySkill;
		}
		
		public void showAttackPowerStep2() {
			playerSkillRollText.text = "skill + roll";
			playerSkillRollNumbers.text = "" + playerSkill + " + " + playerRollTotal;
			
			enemySkillRollText.text = "skill + roll";
			enemySkillRollNumbers.text = "" + enemySkill + " + " + enemyRollTotal;
		}
		
		public void showAttackPowerStep3() {
			playerSkillRollText.text = "skill + roll =";
			if (specialCaseSkillPowerAdjustment > 0) {
				// Shows the bonus in the sum, for example "11 + 8 + 1 =".
				playerSkillRollNumbers.text = "" + playerSkill + " + " + playerRollTotal + " + " + specialCaseSkillPowerAdjustment + " =";
			} else {
				playerSkillRollNumbers.text = "" + playerSkill + " + " + playerRollTotal + " =";
			}
			
			enemySkillRollText.text = "skill + roll = ";
			enemySkillRollNumbers.text = "" + enemySkill + " + " + enemyRollTotal + " =";
			
			playerAttackPower.text = "" + playerAttack;
			enemyAttackPower.text = "" + enemyAttack;
			
			if (whipDidHit) {
                whipStatus.text = "Whip:\nHIT!";
			} else {
                whipStatus.text = "Whip:\nmiss.";
			}
		}
		
		/// <summary>
		/// A parameterless overload, since Invoke cannot pass arguments.
		/// </summary>
		public void showSlash(){
			showSlash(false);
		}
		
		/// <summary>
		/// The slash appears on whichever side lost the round, and a tie shows none apart from the
		/// whip. Escape forces the player slash because the player is hurt whatever the last attack
		/// values were.
		/// </summary>
		public void showSlash(bool forcePlayerSlash) {
			updateLabels();
			
			if (whipDidHit) {
				Invoke("showWhipSlash", 0.2f);
			}
			
			if (!forcePlayerSlash && playerAttack > enemyAttack) {
				enemySlash.SetActive(true);
				playSlash();
			}
			
			if (forcePlayerSlash || enemyAttack > playerAttack) {
				playerSlash.SetActive(true);
				playSlash();
			}
		}
		
		public void showWhipSlash(){
			whipSlash.SetActive(true);
			BBNotificationServer.instance.postNotification("BBPlayWhipHit");
		}
		
		/// <summary>
		/// All three slashes get the fade message, whichever were shown.
		/// </summary>
		public void fadeSlash() {
			enemySlash.SendMessage("fadeOut", 1.0f, SendMessageOptions.DontRequireReceiver);
			playerSlash.SendMessage("fadeOut", 1.0f, SendMessageOptions.DontRequireReceiver);
			whipSlash.SendMessage("fadeOut", 1.0f, SendMessageOptions.DontRequireReceiver);
		}
		
		/// <summary>
		/// The viewer is made active first because resetDice hid it.
		/// </summary>
		public void setDieToValue(BBDieViewer dieViewer, int rollValue) {
			dieViewer.gameObject.SetActive(true);
			dieViewer.setDieValue(rollValue);
		}
		
		public void finalTap() {
			diceThrower.reset();
			SendMessage("hideCombatSheet",SendMessageOptions.DontRequireReceiver);
			// The layout is looked up again here instead of reading the stored field.
			BBMasterLayout layout = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();
			
			applyResultsToCharacter();
			
			//--- this line is after applyResultsToCharacter so the results are stored before the roll completes.
			layout.rollDidComplete();
			BBNotificationServer.instance.postNotification("BBCrossfadeToBackground");
			
		}
		
		/// <summary>
		/// Stamina and luck below 0 are raised to 0 before being written back to their inventory
		/// items.
		/// </summary>
		public void applyResultsToCharacter() {
			storyLink.pickupLinkItem(linkItemSuffix);
			
			BBInventoryItem staminaItem = character.inventoryItem(BBConfigManager.instance.stringForKey("stamina gameID"));
			BBInventoryItem luckItem = character.inventoryItem(BBConfigManager.instance.stringForKey("luck gameID"));
			
			if (playerStamina < 0) {
				playerStamina = 0;
			}
			if (playerLuck < 0) {
				playerLuck = 0;
			}
			
			
			staminaItem.resetQuantity(playerStamina);
			luckItem.resetQuantity(playerLuck);
			
			

			// The current enemy still has stamina only after a loss, draw or escape. Any existing
			// stored item is zeroed, then a new hidden item carrying the remaining stamina is
			// picked up, so setEnemy can resume the fight later.
			if (enemyStamina > 0) {
				string tempGameID = "BBPreviousCombatStamina_" + enemyID;
				BBInventoryItem stamItem = new BBInventoryItem(tempGameID, "hidden", tempGameID, enemyStamina, 0);
				if (character.inventoryItem(tempGameID) != null) character.inventoryItem(tempGameID).resetQuantity(0);
				BBGameController.instance.character.pickupItem(stamItem);
			}
			
			// Runs last, after the results have been written.
			combatFinishedSpecialCases();
		    
			
		}
}
