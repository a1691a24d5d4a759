using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lays out the normal zombies in rows, or shows the kong or yurr set instead, then kills them one
/// by one with a sound.
/// </summary>
public class BBZombatZombiesController : MonoBehaviour {
	
	public GameObject zombieParent;
	public GameObject kongZombieParent;
	public GameObject yurrZombieParent;
	
	public Vector2 zombieSpacing;
	
	// number of zombies counts from 1
	public int zombieCount;
	public int liveZombieCount;
	
	// this is directly read from by the zombat page slider
	public float slideOffset;
	public int zombiesPerRow = 6;
	public float maxRows = 5;
	public float killDelay = 0.2f;
	
	public bool isKong;
	public bool isYurr;
	
	// delegation
	public GameObject notificationDelegate;
	public string notificationMessage = "zombiesFinishedDying";
	
	// hack :)
	private GameObject soundFX;
	
	// private list of zombies
	private List<BBZombatZombieImage> activeZombies = new List<BBZombatZombieImage>();
	
	/// <summary>
	/// Shows every child of kongZombieParent freshly reset. The slider offset is fixed at 60 rather
	/// than derived from rows.
	/// </summary>
	public void setKongZombie() {
		
		kongZombieParent.SetActive(true);
		foreach(Transform zombieTransform in kongZombieParent.transform) {
			
			BBZombatZombieImage zombieImage = zombieTransform.gameObject.GetComponent<BBZombatZombieImage>();
		
			zombieTransform.gameObject.SetActive(true);
			
			zombieImage.resetZombie();
		}
		
		slideOffset = 60f;
	}
	
	public void setYurrZombie() {
		
		yurrZombieParent.SetActive(true);
		foreach(Transform zombieTransform in yurrZombieParent.transform) {
			
			BBZombatZombieImage zombieImage = zombieTransform.gameObject.GetComponent<BBZombatZombieImage>();
			
			// Children without a BBZombatZombieImage are skipped and left as they were.
			if(zombieImage == null) continue;
			
			zombieTransform.gameObject.SetActive(true);
			
			zombieImage.resetZombie();
		}
		
		slideOffset = 60f;
	}
	
	
	public void updateZombies() {
	
		// Hidden first so the kong and yurr sets show without the normal zombies.
		zombieParent.SetActive(false);
		
		// activeZombies is not cleared on the kong and yurr paths, so it keeps the last normal
		// layout.
		if(isKong) {
			setKongZombie();
			return;
		}
		
		if(isYurr) {
			setYurrZombie();
			return;
		}
		
		// clear our array
		activeZombies.Clear();
		
		zombieParent.SetActive(true);
		zombieParent.setChildrenActive(false);
		
		// zombie count
		int count = 0;
		
		// current row zombie count
		int currentRowZombieCount = 0;
	
		// how far we need to move them to get them centered		
		Vector3 moveVec = Vector3.zero;
		
		// let's start at 1 since we started the loop there
		// basically the way we slide all the way to the bottom
		// is to move up some equal ammount for every new row. this way
		// we don't have to calculate the entire distance, and the parent
		// can rely on a local value
		int spaceRows = 1;
		
		// The offset ends as (maxRows - spaceRows) * zombieSpacing.y. With maxRows 5, spacing.y
		// 40, six per row and 8 zombies, that is 200 - 2*40 = 120.
		slideOffset = maxRows * zombieSpacing.y;
		
		foreach(Transform zombieTransform in zombieParent.transform) {
			
			// help us locate it?
			BBZombatZombieImage zombieImage = zombieTransform.gameObject.GetComponent<BBZombatZombieImage>();
		
			zombieTransform.gameObject.SetActive(true);
			
			zombieTransform.localPosition = moveVec;
			
			zombieImage.resetZombie();
			
			// step up the count of the zombies in this row
			currentRowZombieCount++;
			
			// total zombie count, for... reasons?
			count++;
			
			// to help with the dying later
			activeZombies.Add(zombieImage);
			
			// if we have the right number of zombies, we can stop
			// this will kill off the rest
			if(count >= zombieCount) {
				// The break comes before the row check, so a full last row adds no extra row: 6
				// zombies at six per row leave spaceRows at 1. At least one zombie is always
				// placed, even when zombieCount is 0.
				break;
			}
			
			// we are now over into the next zombie row
			if(currentRowZombieCount >= zombiesPerRow) {
				
				// reset this
				currentRowZombieCount = 0;
				
				// start at the beginning again
				moveVec.x = 0;
				
				// count up the rows
				spaceRows++;
				
				// drop the next row down
				moveVec.y = moveVec.y - zombieSpacing.y;
				
			} else {
				
				moveVec.x = moveVec.x + zombieSpacing.x;
			}
		}
		
		// check our centering, wheee
		slideOffset = slideOffset - (spaceRows * zombieSpacing.y);
		
		// we can use this to kill off the zombies???
		liveZombieCount = activeZombies.Count;
	}
	
	/// <summary>
	/// soundFX is looked up by name once and then kept. Only the timed normal path uses it.
	/// </summary>
	public void killZombiesWithSound(string soundKey, int count) {
		
		if(soundFX == null) {
			soundFX = GameObject.Find("SoundFX");
		}
		
		if(isKong) {
			killSpecial(kongZombieParent);
			return;
		}
		
		if(isYurr) {
			killSpecial(yurrZombieParent);
			return;
		}
		
		StartCoroutine(killZombies(soundKey, count));
	}
	
	/// <summary>
	/// Kills the whole special set at once, with no delay or sound, then notifies straight away.
	/// </summary>
	private void killSpecial(GameObject killParent) {
		foreach(Transform zombieTransform in killParent.transform) {
			
			BBZombatZombieImage zombieImage = zombieTransform.gameObject.GetComponent<BBZombatZombieImage>();
			
			if(zombieImage == null) continue;
			
			zombieTransform.gameObject.SetActive(true);
			
			zombieImage.killZombie();
		}
	
		if(notificationDelegate != null) {
			notificationDelegate.SendMessage(notificationMessage, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Kills from the end of activeZombies, so the last placed zombie dies first. count must not
	/// exceed liveZombieCount, or the index falls below zero. The notification goes out once, after
	/// the last delay.
	/// </summary>
	private IEnumerator killZombies(string soundKey, int count) {
		while(count > 0) {
			
			Debug.Log("kill zombie! " + liveZombieCount);
			
			// make some noises
			soundFX.SendMessage("playSoundWithKey", soundKey, SendMessageOptions.DontRequireReceiver);
			
			activeZombies[liveZombieCount-1].killZombie();
			
			liveZombieCount--;
			
			count--;
			
			yield return new WaitForSeconds(killDelay);
		}
		
		if(notificationDelegate != null) {
			notificationDelegate.SendMessage(notificationMessage, SendMessageOptions.DontRequireReceiver);
		}
	}
	
}
