/*
 * Runs one dice-based zombie fight, from the moment a story link starts it until the result is
 * written back to the character. startCombat sets the horde size, and setupCombat reads the
 * weapon, stamina and mode from config. It then shows an opening popup whose buttons call
 * playerAttack or playerGrenade. Each roll ends in rollDidFinishWithValues, which sends the total
 * to the normal, Kong or Yurr damage path. That path leads through zombiesFinishedDying,
 * applyDamageToCharacter and showContinue, back to another popup or, through finalTap, to the end
 * of the fight. The stamina, zombies and diceResultsTotal fields carry the state between these
 * delayed, message-driven steps.
 */
using System.Collections;
using UnityEngine;

public class BBZombatController : MonoBehaviour {
	
	BBCharacter character;
	/// <summary>
	/// True only for a roll started by playerGrenade; it swaps the weapon base for a flat +1 and
	/// picks the grenade sound.
	/// </summary>
	private bool grenade = false;
	
	public BBZombatWeaponImage weaponImage;
	
	public BBZombatZombiesController zombiesController;
	
	public BBZombatDiceView diceView;
	
	public GameObject concussedSprite;
	
	public UILabel staminaValueLabel;
	public UILabel characterDamageLabel;
	public BBUILabelContent weaponDamageDiceLabel;
	
	public GameObject baseDamageLabel;
	
	public GameObject bloodSpatter;
	
	public AudioClip defaultSound;
	
	public bool didWin;
	
	/// <summary>
	/// At most one of these two mode flags is set, by setupCombat from the configured controller
	/// class name; both start false for every fight.
	/// </summary>
	private bool isKong = false;
	private bool isYurr = false;
	
	private BBCombatLink storyLink;
	
	/// <summary>
	/// Boxed ints, one remaining life per zombie; damage is spent from the front of the list. The
	/// Yurr mode reads only entry 0, and an empty list means the enemies are beaten.
	/// </summary>
	private ArrayList zombies = new ArrayList();
	
	private string weaponSoundKey;
	private BBDiceThrower diceThrower;
	private BBMasterLayout masterLayout;

	private int numberOfDice;
	private int diceBase;
	/// <summary>
	/// Total of the latest roll after the base and the concussion penalty, clamped at 0. The popups
	/// and the lose message read it.
	/// </summary>
	private int diceResultsTotal;
	private int numberOfZombies;
	/// <summary>
	/// Working copy of the character's life stat for this fight; applyResultsToCharacter writes it
	/// back only at the end.
	/// </summary>
	private int stamina;
	
	private GameObject soundFX;
	
	public GameObject[] yurrSlashes;
	public GameObject yurrTitle;
	public UILabel yurrStamina;
	/// <summary>
	/// Next entry of yurrSlashes to reveal; each Yurr hit that lands advances it by one.
	/// </summary>
	private int slashIndex;
	
	/// <summary>
	/// Registers for late loading; the scene lookups are done in lateLoad once other objects exist.
	/// </summary>
	public void Start() {
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad() {
		if ( soundFX == null ) { soundFX = GameObject.Find("SoundFX"); }
		diceThrower = GameObject.Find("DiceThrower").GetComponent<BBDiceThrower>();
		masterLayout = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();
		
		if ( diceThrower == null ) { 
			Debug.Log("CANNOT FIND DiceThrower!!"); 
			return;
		}
		
		if ( masterLayout == null ) { 
			Debug.Log("CANNOT FIND masterLayout!!"); 
			return;
		}

		diceView.resetDice();
		bloodSpatter.SetActive(false);
	}

	/// <summary>
	/// Builds dice notation such as 2 and 1 giving "2D6+1" or 1 and -1 giving "1D6-1", since a
	/// negative number already prints its own minus sign.
	/// </summary>
	private void updateWeaponDamageLabel( int count, int plusValue ) {
		if ( plusValue > 0 ) {
			weaponDamageDiceLabel.setLabelContent(""+count+"D6+"+plusValue);
		} else if ( plusValue < 0 ) {
			weaponDamageDiceLabel.setLabelContent(""+count+"D6"+plusValue);
		} else {
			weaponDamageDiceLabel.setLabelContent(""+count+"D6");
		}
	}
	
	/// <summary>
	/// Needs the character field already set, which startCombat does just before calling this.
	/// </summary>
	public void setupCombat() {
		isKong = false;
		isYurr = false;
		
		zombiesController.isKong = false;
		zombiesController.isYurr = false;
		
		// The mode is chosen by comparing a config string with a class name; any other value
		// leaves a normal horde fight.
		if ( BBConfigManager.instance.stringForKey("zombatRollViewControllerClass") == "BBZombieYurrCombatController" ) {
			isYurr = true;
			zombiesController.isYurr = true;
			
			yurrStamina.gameObject.SetActive(true);
			// Yurr's displayed life starts as the text "7", and each later hit appends the new
			// life on its own line.
			yurrStamina.text = "7";
			
			yurrTitle.SetActive(true);
			
			slashIndex = 0;
			
			foreach ( GameObject a in yurrSlashes ) {
				a.SetActive(false);
			}
		}
		
		if ( BBConfigManager.instance.stringForKey("zombatRollViewControllerClass") == "BBZombieKongCombatController" ) {
			isKong = true;
			zombiesController.isKong = true;
		}
		
		zombiesController.zombieCount = numberOfZombies;
		zombiesController.updateZombies();
		
		BBInventoryItem bestDamageItem = BBGameController.instance.character.bestDamage();
		
		// A config switch can replace the character's best weapon with a fixed inventory item
		// named by zombatWeaponGameID.
		if ( BBConfigManager.instance.boolForKey("zombatDoOverrideWeapon") ) {
			string overrideGameID = BBConfigManager.instance.stringForKey("zombatWeaponGameID");
			bestDamageItem = character.inventoryItem(overrideGameID);
		}
		
		// The key is built from the weapon's gameID and is later handed to the zombies controller
		// as the kill sound.
		weaponSoundKey = "weaponSound_"+bestDamageItem.gameID;
		
		BBInventoryItem bestLifeStat = character.bestStatOfType("lifeStat");
		
		diceBase = bestDamageItem.baseValue;
		numberOfDice = bestDamageItem.diceValue;
		
		weaponImage.updateDisplay();
		updateWeaponDamageLabel(numberOfDice,diceBase);
		
		// Without a life stat, stamina keeps whatever value it held before this call.
		if ( bestLifeStat != null ) {
			stamina = bestLifeStat.quantity;
		}
		staminaValueLabel.text = ""+stamina;
		
		int perZombieLife = BBConfigManager.instance.intForKey("zombatPerZombieLife");
		
		zombies.Clear();
		
		// Every zombie starts with the same life; for example, 3 zombies with zombatPerZombieLife
		// 4 give the list [4,4,4].
		for ( int i = 0; i < numberOfZombies; i++ ) {
			zombies.Add(perZombieLife);
		}
		
		diceView.resetDice();
		bloodSpatter.SetActive(false);
	}
	
	/// <summary>
	/// The zombie count must be known before setupCombat runs, because setupCombat sizes the
	/// zombies list from it.
	/// </summary>
	public void startCombat( BBCombatLink theLink ) {
		storyLink = theLink;
		concussedSprite.SetActive(false);
		
		character = BBGameController.instance.character;
		
		string zombieGameID = BBConfigManager.instance.stringForKey("zombatZombieCountGameID");
		int additionalZombies = 0;
		
		// Extra zombies come from the quantity of a configured inventory item, added to the count
		// the link asks for.
		if ( zombieGameID != null ) {
			additionalZombies = character.inventoryItemQuantity(zombieGameID);
		}
		
		numberOfZombies = theLink.zombieCount + additionalZombies;
		
		setupCombat();
		
		// Sent to this same GameObject; the sheet slider's showCombatSheet picks it up when
		// present.
		SendMessage("showCombatSheet",SendMessageOptions.DontRequireReceiver);
		
		// The delay lets the sheet start sliding in before the opening popup appears.
		Invoke("showStartingPopup",0.45f);
	}
	
	public void showStartingPopup() {
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("zombie combat intro"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey("zombie combat attack") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "playerAttack", gameObject);
		
		// The grenade button is offered only in a normal horde fight, and only while the character
		// holds at least one Grenade.
		if ( !isKong && !isYurr && character.inventoryItemQuantity("Grenade") > 0 ) {
			BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 1, BBConfigManager.instance.stringForKey("zombie combat grenade") );
			BBUIPopupPanel.sharedPopupPanel.setButtonAction( 1, "playerGrenade", gameObject);
		}
		
		diceView.resetDice();
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	/// <summary>
	/// Win is checked before lose and both end the fight; otherwise the Kong or Yurr continue popup
	/// or the normal one is shown.
	/// </summary>
	public void showContinue() {
		
		if ( checkWin() ) {
			return;
		}
		
		if ( checkLose() ) {
			return;
		}
		
		if ( isKong ) {
			showKongContinue();
			return;
		}
		
		if ( isYurr ) {
			showYurrContinue();
			return;
		}
		
		string body = "zombie combat miss";
		
		// A zero total means the roll did nothing, so the miss text is used.
		if ( diceResultsTotal > 0 ) {
			body = "zombie combat hit";
		}
		
		int pzDamage = BBConfigManager.instance.intForKey("zombatPerZombieDamage");
		
		// Zombies still standing hit back; for example, 2 zombies at zombatPerZombieDamage 3 make
		// <damage> read 6.
		int totalDamage = zombies.Count * pzDamage;
		
		string popupContents = BBConfigManager.instance.stringForKey(body);
		popupContents = popupContents.Replace("<damage>",""+totalDamage);
		popupContents = popupContents.Replace("<total>",""+diceResultsTotal);
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(popupContents);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey("zombie combat attack") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "playerAttack", gameObject);

		if ( character.inventoryItemQuantity("Grenade") > 0 ) {
			BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 1, BBConfigManager.instance.stringForKey("zombie combat grenade") );
			BBUIPopupPanel.sharedPopupPanel.setButtonAction( 1, "playerGrenade", gameObject);
		}
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
		diceThrower.reset();
	}
	
	public void playerAttack() {
		grenade = false;
		
		bloodSpatter.SetActive(false);
		diceView.resetDice();
		
		weaponImage.updateDisplay();
		
		updateWeaponDamageLabel(numberOfDice,diceBase);
		
		rollWithNumberOfDice(numberOfDice);
	}
	
	/// <summary>
	/// The grenade always rolls 2 dice plus 1, and one Grenade is removed from the inventory before
	/// the roll.
	/// </summary>
	public void playerGrenade() {
		grenade = true;
		updateDamageLabel();
		
		diceView.resetDice();
		
		bloodSpatter.SetActive(false);
		
		weaponImage.setGrenade();
		updateWeaponDamageLabel(2,1);

		BBGameController.instance.character.dropItemWithID("Grenade",1);
		
		rollWithNumberOfDice(2);
	}
	
	/// <summary>
	/// With the BBQuickdiceOn preference set to 1, random values go straight to the result handler;
	/// otherwise the dice thrower is told to message this object with rollDidFinishWithValues when
	/// its throw ends.
	/// </summary>
	public void rollWithNumberOfDice(int numberOfDice) {
		
		if ( PlayerPrefs.GetInt("BBQuickdiceOn", 0) == 1 ) {
			rollDidFinishWithValues(BBRollLink.randomDiceValues(numberOfDice));
			
		} else {	
			diceThrower.rollDelegate = gameObject;
			diceThrower.delegateMessage = "rollDidFinishWithValues";
			
			diceThrower.throwDice(numberOfDice);
		}
	}
	
	/// <summary>
	/// Worked total: a roll of 3 and 5 with diceBase 2 gives 10, or 6 with a concussion; a grenade
	/// roll of 1 and 1 gives 3. A total of 0 in normal mode means the character takes the hit
	/// straight away.
	/// </summary>
	public virtual void rollDidFinishWithValues( ArrayList rolledResults ) {
		BBStoryLinkAction.checkAchievementWithValues(rolledResults);

		if (grenade) {
			diceView.setDiceResults(rolledResults, 1);
		} else {
			diceView.setDiceResults(rolledResults, diceBase);
		}
		
		diceResultsTotal = 0;
		
		foreach ( int rolledValue in rolledResults ) {
			diceResultsTotal += rolledValue;
		}
		
		if ( grenade ) {
			diceResultsTotal += 1;
		} else {
			diceResultsTotal += diceBase;
		}
		
		// Holding any of the configured concussion item costs 4 points per roll and shows the
		// concussed sprite.
		if ( BBGameController.instance.character.inventoryItemQuantity(BBConfigManager.instance.stringForKey("botzConcussionID")) > 0  ) {
			diceResultsTotal -= 4;
			
			addConcussedView();
		}
		
		if ( diceResultsTotal < 0 ) {
			diceResultsTotal = 0;
		}
		
		updateDamageLabel();
		
		if ( isKong == true ) {
			applyDamageToKong(diceResultsTotal);
			return;
		}
		
		if ( isYurr == true ) {
			applyDamageToYurr(diceResultsTotal);
			return;
		}
		
		if ( diceResultsTotal > 0 ) {
			applyDamageToZombies(diceResultsTotal);
		} else {
			applyDamageToCharacter();
		}
	}
	
	public void updateDamageLabel() {
	}
	
	/// <summary>
	/// Each remaining zombie deals zombatPerZombieDamage, and stamina is floored at 0. Blood and a
	/// hit sound play only when the damage is greater than 0.
	/// </summary>
	public void applyDamageToCharacter() {
		int pzDamage = BBConfigManager.instance.intForKey("zombatPerZombieDamage");
		
		int totalDamage = zombies.Count * pzDamage;
		
		stamina = stamina - totalDamage;
		
		if ( stamina < 0 ) {
			stamina = 0;
		}
		
		staminaValueLabel.text = ""+stamina;
		characterDamageLabel.text = ""+totalDamage;
		if ( totalDamage > 0 ) {
			bloodSpatter.gameObject.SetActive(true);
			
			soundFX.SendMessage("playSoundWithKey","weaponSound_playerHit",SendMessageOptions.DontRequireReceiver);
		}
		
		// The pause leaves the damage visible before showContinue decides the next step.
		Invoke("showContinue",1.1f);
	}
	
	public void addConcussedView() {
		concussedSprite.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Damage is spent front to back: zombies it fully covers are removed, the first one it cannot
	/// cover loses what is left, and the rest are untouched. For example, [3,3,3] with 7 damage
	/// becomes [2], so difference is 2.
	/// </summary>
	public void applyDamageToZombies(int damage) {
		Debug.Log("APPLY DAMAGE TO ZOMBIES");
		int oldZombieCount = zombies.Count;
		
		int damageLeft = damage;
		ArrayList newZombies = new ArrayList();
		
		foreach ( int zombieLife in zombies ) {
			if ( damageLeft >= zombieLife ) {
				damageLeft = damageLeft - zombieLife;
			} else if ( damageLeft > 0 ) {
				int newLife = zombieLife - damageLeft;		
				damageLeft = 0;

				newZombies.Add(newLife);
			} else {
				newZombies.Add(zombieLife);
			}
		}
		
		zombies.Clear();
		zombies.AddRange(newZombies);
		
		int newZombieCount = zombies.Count;
		
		int difference = oldZombieCount - newZombieCount;
		
		zombiesController.killDelay = 0.2f;
		
		// Large kills use shorter gaps: 0.2s normally, 0.15s for more than 5 kills and 0.1s for
		// more than 10.
		if ( difference > 5 ) {
			zombiesController.killDelay = 0.15f;
		}
		
		if ( difference > 10 ) {
			zombiesController.killDelay = 0.1f;
		}
		
		// Names this object and zombiesFinishedDying as the callback for the zombies controller,
		// so the counter-attack follows the kill display.
		zombiesController.notificationDelegate = gameObject;
		zombiesController.notificationMessage = "zombiesFinishedDying";
		
		// Grenade and the Chainsaw2D63 key pass an empty kill sound and play a single effect of
		// their own instead.
		if ( grenade == true ) {
			zombiesController.killZombiesWithSound("",difference);
			boom();
			return;
		}
		
		if ( weaponSoundKey == "weaponSound_Chainsaw2D63") {
			zombiesController.killZombiesWithSound("",difference);
			brrrraaaawww();
		} else {
			zombiesController.killZombiesWithSound(weaponSoundKey,difference);
		}
	}
	
	/// <summary>
	/// Every damage path comes back here, and the zombies' counter-attack follows after 0.35s.
	/// </summary>
	public void zombiesFinishedDying() {
		Invoke("applyDamageToCharacter",0.35f);
	}
	
	private bool checkWin() {
		if ( isKong ) {
			return checkKongWin();
		}
		
		if ( isYurr ) {
			return checkYurrWin();
		}
		
		// A normal win needs stamina that is not zero and an empty zombies list.
		if ( ( stamina != 0 ) && ( zombies.Count <= 0 ) ) {
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("zombie combat win"));
			BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey("zombie combat win ok") );
			BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "finalTap", gameObject);
			BBUIPopupPanel.sharedPopupPanel.showPopup();
			
			didWin = true;
			diceThrower.reset();
			return true;
		}
		
		return false;
	}
	
	private bool checkLose() {
		if ( stamina <= 0 ) {
			
			// When the last roll did some damage, the lose text gets the roll total in place of
			// <insert>.
			if ( diceResultsTotal > 0 ) {
				string resultsValue = ""+diceResultsTotal;
				
				string loseMessage = BBConfigManager.instance.stringForKey("zombie combat lose with hit");
				
				loseMessage = loseMessage.Replace("<insert>", resultsValue);
				
				BBUIPopupPanel.sharedPopupPanel.setPopupContents(loseMessage);
			} else {
				BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("zombie combat lose"));
			}
			
			BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey("zombie combat lose ok") );
			BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "finalTap", gameObject);
			BBUIPopupPanel.sharedPopupPanel.showPopup();
			
			didWin = false;
			diceThrower.reset();
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Closes the fight: hides the sheet, writes the results back, tells the master layout the roll
	/// is complete, and hides any Kong or Yurr figures after half a second.
	/// </summary>
	public void finalTap() {
		diceThrower.reset();
		
		SendMessage("hideCombatSheet",SendMessageOptions.DontRequireReceiver);
		
		BBMasterLayout masterLayout = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();
		
		applyResultsToCharacter();
		
		masterLayout.rollDidComplete();
		
		if ( isYurr == true ) {
			Invoke("cleanUpYurr",0.5f);
		}
		
		if ( isKong == true ) {
			Invoke("cleanUpKong",0.5f);
		}
		
		BBNotificationServer.instance.postNotification("BBCrossfadeToBackground");
	}
	
	/// <summary>
	/// Stamina is written to the first life-stat item, which is not picked the same way as the best
	/// life stat read in setupCombat.
	/// </summary>
	public void applyResultsToCharacter() {
		BBInventoryItem bestLifeStat = character.firstItemOfType("lifeStat");
		
		bestLifeStat.resetQuantity(stamina);
		
		if ( bestLifeStat.quantity < 0 ) {
			bestLifeStat.resetQuantity(0);
		}
		
		// The story link receives the outcome through pickupLinkItem.
		storyLink.pickupLinkItem(didWin);
		
		string zombieGameID = BBConfigManager.instance.stringForKey("zombatZombieCountGameID");
		
		BBInventoryItem zombieInvItem = character.inventoryItem(zombieGameID);
		
		// The extra-zombie item and the concussion item are reset to 0 so they do not carry into
		// the next fight.
		if ( zombieInvItem != null ) {
			zombieInvItem.resetQuantity(0);
		}
		
		Debug.Log("concussion item id "+BBConfigManager.instance.stringForKey("botzConcussionID"));
		
		BBInventoryItem concussionItem = character.inventoryItem(BBConfigManager.instance.stringForKey("botzConcussionID"));
		
		if ( concussionItem != null ) {
			Debug.Log("concussion item ! "+concussionItem.gameID);
			concussionItem.resetQuantity(0);
		}
	}
	
	//==============================
	// KONG!!
	//==============================
	
	public void applyDamageToKong( int damage ) {
		// Kong is beaten only by a single roll of at least zombatPerZombieLife, which clears every
		// entry at once; a lower roll goes straight to Kong's counter-attack.
		Debug.Log("APPLY DAMAGE TO KONG");
		
		int zombieLife = BBConfigManager.instance.intForKey("zombatPerZombieLife");
		
		if ( damage >= zombieLife ) {
			zombies.Clear();
			
			zombiesController.killDelay = 0.2f;
			zombiesController.notificationDelegate = gameObject;
			zombiesController.notificationMessage = "zombiesFinishedDying";
			zombiesController.killZombiesWithSound("weaponSound_Handgun1D62",1);
		} else {
			zombiesFinishedDying();
		}
	}
	
	/// <summary>
	/// Uses the same condition as a normal win, but also fills &lt;total&gt; with the winning roll.
	/// </summary>
	public bool checkKongWin() {
		Debug.Log("check kong win");
		
		if ( ( stamina != 0 ) && ( zombies.Count <= 0 ) ) {
			string resultsValue = ""+diceResultsTotal;
			
			string endMessage = BBConfigManager.instance.stringForKey("zombie combat win");
			
			endMessage = endMessage.Replace("<total>", resultsValue);
			
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(endMessage);
			BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey("zombie combat win ok") );
			BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "finalTap", gameObject);
			BBUIPopupPanel.sharedPopupPanel.showPopup();
			
			didWin = true;
			diceThrower.reset();
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Follows the normal continue popup without the grenade button, and plays two handgun shots
	/// 0.1s and 0.3s later.
	/// </summary>
	public void showKongContinue() {
		Debug.Log("showKongContinue");
		
		string headline = "zombie combat miss";
		
		if ( zombies.Count == 0 ) {
			headline = "zombie combat hit";
		}
		
		int pzDamage = BBConfigManager.instance.intForKey("zombatPerZombieDamage");
		
		int totalDamage = zombies.Count * pzDamage;
		
		string popupContents = BBConfigManager.instance.stringForKey(headline);
		popupContents = popupContents.Replace("<damage>",""+totalDamage);
		popupContents = popupContents.Replace("<total>",""+diceResultsTotal);
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(popupContents);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey("zombie combat attack") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "playerAttack", gameObject);
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
		diceThrower.reset();
		
		Invoke("bang",0.1f);
		Invoke("bang",0.3f);
	}
	
	/// <summary>
	/// Each of these helpers plays one effect by key through the SoundFX object, and silently does
	/// nothing if no receiver handles it.
	/// </summary>
	private void bang() {
		soundFX.SendMessage("playSoundWithKey","weaponSound_Handgun1D62",SendMessageOptions.DontRequireReceiver);
	}
	
	private void smack() {
		soundFX.SendMessage("playSoundWithKey","weaponSound_Barehanded1D63",SendMessageOptions.DontRequireReceiver);
	}
	
	private void boom() {
		soundFX.SendMessage("playSoundWithKey","grenadeSound",SendMessageOptions.DontRequireReceiver);
	}
	
	private void brrrraaaawww() {
		soundFX.SendMessage("playSoundWithKey","weaponSound_Chainsaw2D63",SendMessageOptions.DontRequireReceiver);
	}
	
	//==============================
	// YURR!!
	//==============================
	
	public void applyDamageToYurr( int damage ) {
		// Yurr's life is entry 0 of the zombies list, so the list must hold at least one entry
		// here. Any hit greater than 0 plays the smack sound before the life is checked.
		Debug.Log("APPLY DAMAGE TO YURR");
		
		if ( damage > 0 ) {
			smack();
		}
		
		int yurrLife = (int)zombies[0];
		
		yurrLife -= damage;
		
		if ( yurrLife < 0 ) {
			yurrLife = 0;
		}
		
		zombies[0] = yurrLife;
		
		// A killing hit clears the list and reveals a slash, and the zombies controller then calls
		// back zombiesFinishedDying.
		if ( yurrLife <= 0 ) {
			zombies.Clear();
			
			zombiesController.killDelay = 0.2f;
			zombiesController.notificationDelegate = gameObject;
			zombiesController.notificationMessage = "zombiesFinishedDying";
			zombiesController.killZombiesWithSound("weaponSound_Barehanded1D63",1);
			
			yurrSlashes[slashIndex].SetActive(true);
			slashIndex++;
			
		} else if ( damage > 0 ) {
			
			// A hit that is not fatal appends the new life under the old values, for example "7"
			// then "7\n4" after 3 damage.
			yurrStamina.text = yurrStamina.text + "\n" + yurrLife;
			
			yurrSlashes[slashIndex].SetActive(true);
			slashIndex++;
			
			smack();
			
			Invoke("zombiesFinishedDying",1.0f);
			
		} else {
			// A total of 0 skips every effect and goes straight to the counter-attack.
			zombiesFinishedDying();
		}
	}
	
	/// <summary>
	/// The Yurr popup picks hit or miss from the roll total, offers no grenade button, and plays
	/// two handgun shots.
	/// </summary>
	public void showYurrContinue() {
		Debug.Log("showYurrContinue");
		
		string headline = "zombie combat miss";
		
		if ( diceResultsTotal > 0 ) {
			headline = "zombie combat hit";
		}
		
		int pzDamage = BBConfigManager.instance.intForKey("zombatPerZombieDamage");
		
		int totalDamage = zombies.Count * pzDamage;
		
		string popupContents = BBConfigManager.instance.stringForKey(headline);
		popupContents = popupContents.Replace("<damage>",""+totalDamage);
		popupContents = popupContents.Replace("<total>",""+diceResultsTotal);
			
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(popupContents);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey("zombie combat attack") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "playerAttack", gameObject);
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
		diceThrower.reset();
		
		Invoke("bang",0.1f);
		Invoke("bang",0.3f);
	}
	
	private bool checkYurrWin() {
		Debug.Log("check yurr win");
		
		// Yurr is won as soon as the list is empty; stamina is not checked here, and this check
		// runs before checkLose.
		if ( zombies.Count > 0 ) {
			return false;
		}
			
		string resultsValue = ""+diceResultsTotal;
		
		string headline = "zombie combat win";
		
		string endMessage = BBConfigManager.instance.stringForKey(headline);
		
		endMessage = endMessage.Replace("<total>", resultsValue);
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(endMessage);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey("zombie combat win ok") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "finalTap", gameObject);
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
		diceThrower.reset();
		didWin = true;
		
		return true;
	}
	
	/// <summary>
	/// Called 0.5s after finalTap, once the sheet has started to slide away.
	/// </summary>
	private void cleanUpYurr() {
		zombiesController.yurrZombieParent.SetActive(false);
	}
	
	private void cleanUpKong() {
		zombiesController.kongZombieParent.SetActive(false);
	}
}
