/*
 * Shows one zombie sprite chosen at random from the "zombieCombatImages" config list once late
 * loading has run, and swaps it to a matching dead image when killed. resetZombie picks and stores
 * an index, killZombie reuses that index, and both set the sprite through setSpriteKey. A special
 * key longer than one character replaces the random choice.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBZombatZombieImage : MonoBehaviour {
	
	public float imageScale = 0.8f;
	public string extension = "~ipad";
	public string specialKey;
	public string specialDeadKey;
	
	public bool isDead = false;
	
	private int zombieNumber = 1;
	private List<string> imageKeyList = new List<string>();
	
	public void Start() {
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad() {
		resetZombie();
	}
	
	public void resetZombie() {
		
		isDead = false;
		
		imageKeyList.Clear();
		
		string[] imageKeyArray = BBConfigManager.instance.stringArrayForKey("zombieCombatImages");
		
		foreach(string imageKey in imageKeyArray) {
			imageKeyList.Add(imageKey);
		}
		
		// Integer Random.Range excludes the upper bound, so with three keys the index is 0, 1 or
		// 2; killZombie builds its dead key from this same index.
		zombieNumber = Random.Range(0, imageKeyList.Count);
			
		string spriteKey = imageKeyList[zombieNumber].Replace(".png", "") + extension;
		
		if(specialKey != null && specialKey.Length > 1) {
			setSpriteKey(specialKey);
		} else {
			setSpriteKey(spriteKey);
		}
	}
	
	public void killZombie() {
		
		string deadString = "_dead";
		string deadKey = imageKeyList[zombieNumber].Replace(".png", "") + deadString + extension;
		if(specialDeadKey != null && specialDeadKey.Length > 1) {
			setSpriteKey(specialDeadKey);
		} else {
			setSpriteKey(deadKey);
		}
		
		Debug.Log("dead zombie key " + deadKey);
		
		isDead = true;
	}
	
	public void setSpriteKey(string spriteKey) {
	
		UISprite sprite = GetComponent<UISprite>();
		sprite.spriteName = spriteKey;
		
		// MakePixelPerfect runs first, and then the resulting scale is multiplied by imageScale.
		sprite.MakePixelPerfect();
		
		gameObject.transform.localScale = gameObject.transform.localScale * imageScale;
	}
}
