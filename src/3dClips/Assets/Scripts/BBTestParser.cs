/*
 * Exercises the set and character APIs at Start and reports only through Debug.Log. The character
 * run picks up items, applies a book section and round-trips the character through its archive
 * Hashtable and JSON. It then goes through a named save and the autosave, checks a deep copy
 * against later changes to its source, and runs stash and unstash.
 */
using System.Collections;

using UnityEngine;

public class BBTestParser : MonoBehaviour
{
    void Start() {
        testSet();
        testCharacter();
    }

	void testCharacter() {
		Debug.Log("------------------------ TEST CHARACTER");		
		BBCharacter c = new BBCharacter();		
		BBBook book = new BBBook("GA1_160");
		c.book = book;
		
		Debug.Log("------------------------ PICKUP ITEMS");
		c.pickupItemWithID("vitality", 42, 42);
		c.pickupItemWithID("fitness", 8, 8);
		c.pickupItemWithID("offense",1,6);
		c.pickupItemWithID("defense",1,6);
		c.pickupItemWithID("ShortSword",1);
		c.pickupItemWithID("currency",10);
		c.pickupItemWithID("StilettoDagger", 2);
		c.pickupItemWithID("SilverDagger", 1);
		c.pickupItemWithID("HealingBalm", 2);
		c.pickupItemWithID("YouAreDrunk", 1);
		
		BBInventoryItem coreItem = new BBInventoryItem("this is a test", "gapItem", "this is a test");
		c.pickupItem(coreItem);

		Debug.Log("------------------------ RAW INVENTORY");				
		// Dumped once before refreshStats and once after, so the two listings differ only by what
		// refreshStats changes.
		c.dumpInventory();
		
		Debug.Log("------------------------ UPDATED INVENTORY");		
		c.refreshStats();
		c.dumpInventory();
		
		Debug.Log("------------------------ AFTER SECTION 1");		
		BBSection section = book.sectionWithID(1);
		
		c.modifyWithSection(section);
		c.dumpInventory();
		

		Hashtable arch = c.archiveRepresentation();
		Debug.Log("------------------------ RAW SERIALIZED");
		string js = BBJSONParser.JsonEncode(arch);
		
		Debug.Log("dude: " + js);
		
		Hashtable back = (Hashtable)BBJSONParser.JsonDecode(js);
		BBCharacter c2 = new BBCharacter(back);
		
		Debug.Log("------------------------ CLONE INVENTORY");		
		c2.refreshStats();
		c2.dumpInventory();
		
		// Saved under the same name that the following BBSavedGame loads by.
		BBSavedGame newSave = new BBSavedGame(c2, "ThisIsATest");
		Debug.Log("print newsave to kill the warning: " + newSave);
		
		BBSavedGame save = new BBSavedGame("ThisIsATest");
		BBCharacter c3 = save.savedCharacter();
		
		Debug.Log("------------------------ NEO INVENTORY");		
		c3.refreshStats();
		c3.dumpInventory();
		
		c3.book = book;
		
		BBSaveGamesController sc = new BBSaveGamesController();
		// Loaded before c3 is autosaved below, so c4 shows whatever autosave existed before this
		// run's save.
		BBCharacter c4 = sc.loadAutosavedCharacter();
		
		Debug.Log("------------------------ NEW INVENTORY");		
		c4.refreshStats();
		c4.dumpInventory();
		
		sc.autosaveCharacter(c3);
		
		Debug.Log("------------------------ DEEP COPY");		
		BBCharacter c5 = c3.deepCopy();
		c5.refreshStats();
		c5.dumpInventory();
		
		// c3 changes after the copy is made; the second dump of c5 shows whether the copy shares
		// state with c3.
		c3.dropItemWithID("zorkmid", 5);
		
		Debug.Log("------------------------ DEEP COPY2");		
		c5.refreshStats();
		c5.dumpInventory();
				
		Debug.Log("------------------------ STASH");		
		c5.stash();
		c5.refreshStats();
		c5.dumpInventory();

		Debug.Log("------------------------ UNSTASH");		
		c5.unstash();
		c5.refreshStats();
		c5.dumpInventory();
		
		
		c.dumpInventory();
		
		// If no melee item is held and this returns null, the next line throws a
		// NullReferenceException.
		BBInventoryItem recent = c.mostRecentItemOfType("melee");
		
		Debug.Log("most recent: " + recent.name);
		Debug.Log("most recent: " + recent.gameID);
		
	}
		
		void testSet() {
		Debug.Log("------------------------ TEST SET");		
		// The second dump follows repeated Adds of existing strings and the third follows a
		// Remove, so each step's effect on the contents can be compared.
		BBMutableSet set = new BBMutableSet();
		
		set.Add("alex");
		set.Add("is");
		set.Add("funky");

		BBSystemHelper.debugArray(set.AllItems());
		
		set.Add("funky");
		set.Add("alex");
		
		BBSystemHelper.debugArray(set.AllItems());

		set.Remove("is");

		BBSystemHelper.debugArray(set.AllItems());
		
	}
}
