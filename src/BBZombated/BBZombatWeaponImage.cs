using UnityEngine;

/// <summary>
/// Swaps in a config-named sprite for the current weapon; updateDisplay also scales the object,
/// setGrenade does not.
/// </summary>
public class BBZombatWeaponImage : BBInventoryItemQuantity {
	
	public bool forceExtension = false;
	public float imageScale = 0.5f;
	public string extension = "~ipad";
	
	public void setGrenade() {
		UISprite sprite = GetComponent<UISprite>();
		
		string key = "weaponImage_grenade";
		string spriteKey = BBConfigManager.instance.stringForKey(key);
		
		if(forceExtension) {
			// Only the ".png" suffix changes, e.g. "axe.png" becomes "axe~ipad", or "axe" without
			// forceExtension.
			spriteKey = spriteKey.Replace(".png", extension);
		} else {
			spriteKey = spriteKey.Replace(".png", "");
		}
		
		sprite.spriteName = spriteKey;
		
		sprite.MakePixelPerfect();
	}
	
	public override void updateDisplay() {
		
		UISprite sprite = GetComponent<UISprite>();
		
		BBInventoryItem item = BBGameController.instance.character.bestDamage();
		
		// When the override flag is set, the configured gameID replaces the best-damage item.
		if(BBConfigManager.instance.boolForKey("zombatDoOverrideWeapon")) {
			string gameID = BBConfigManager.instance.stringForKey("zombatWeaponGameID");
			item = BBGameController.instance.character.inventoryItem(gameID);
		}
		
		// With no item the sprite and scale are left untouched.
		if(item == null) return;
		
		string key = "weaponImage_" + item.gameID;
		
		// for hybrid weapons we are playing a bit of a trick here by getting
		// the first of the names out of the ampersand delimited string. 
		// this is not great, because theoretically we should start
		// combining image names, but it allows for some of these and 
		// gets us thru the short term
		if(key == "weaponImage_hybridweapon") {
			
			// For example, "Axe & Saw" gives names[0] "Axe ", so the key becomes "hybridImage_Axe"
			// after trimming.
			string[] names = item.name.Split("&"[0]);
			key = "hybridImage_" + names[0];
			
			// these might have spaces, so we need to trim them and replace the rest with dashes
			key = key.Trim();
			key = key.Replace(" ", "-");
		}
		
		string spriteKey = BBConfigManager.instance.stringForKey(key);
		
		if(forceExtension) {
			spriteKey = spriteKey.Replace(".png", extension);
		} else {
			spriteKey = spriteKey.Replace(".png", "");
		}
		
		sprite.spriteName = spriteKey;
		
		sprite.MakePixelPerfect();
		
		// The scale multiplies on every call, so two updates at 0.5 leave the object at 0.25.
		gameObject.transform.localScale = gameObject.transform.localScale * imageScale;
	}
}
