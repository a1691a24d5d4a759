/*
 * Defines link kinds and the base story link built from a record, with its link words, target
 * sectionID and conditions. updateStateForCharacter sets active and type from isActiveFor, and
 * forces the link open in free-read mode; otherwise a failing link becomes a BLOCK. isActiveFor
 * needs every range and required entry to match. Prohibited entries are pooled.
 * setDisplaySectionWithMap swaps the section number in the link words for a label.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public enum BBLinkType {

	ARROW,
	BLOCK,
	ITEM,
	TRADE,
	SKILL,
	STAT,
	ROLL,
	RIDDLE,
	COMBAT
}

public class BBStoryLink {
	
	public Hashtable record;
	public BBLinkType type;
	public int sectionID;
	public bool active;
	public ArrayList linkWords = new ArrayList();
	
	ArrayList conditions = new ArrayList();
	public string delegateAction = System.String.Empty;
	
	public BBStoryLink (Hashtable aRecord) {
		
		record = aRecord;
		// This virtual call dispatches to the subclass override before the subclass constructor
		// body has run.
		type = activeLinkType();
		if (record["link"] != null) {
			string link = record["link"] as string;
			string[] words = link.Split(' ');
			
			linkWords.AddRange(words);
		}
		
		if (record["conditions"] != null) {
			conditions.AddRange(record["conditions"] as ArrayList);
	   	}
		if (record["sectionID"] != null) {
			if (record["sectionID"].GetType() == typeof(double)) {
				double aDub = (double)record["sectionID"];
				sectionID = (int)aDub;
			} else {
				sectionID = int.Parse(record["sectionID"] as string);
			}
		}
	}
	
	public virtual BBLinkType activeLinkType () {
		return BBLinkType.ARROW;
	}
	
	public bool isBlock () {
		if (type == BBLinkType.BLOCK) {
			return true;
		}
		return false;
	}
	
	public void updateStateForCharacter (BBCharacter character) {
		
		bool freeReadOn = false;
		if (PlayerPrefs.GetInt("BBFreeReadActive", 0) == 1) {
			freeReadOn = true;
		}
		
		if (BBConfigManager.instance.boolForKey("freeReadModeActive")) {
			freeReadOn = true;	
		}
		
		// In free-read mode every link stays active, including links whose conditions fail.
		if (isActiveFor(character) || freeReadOn) {
			
			type = activeLinkType();
			active = true;
		
		} else {
			type = BBLinkType.BLOCK;
			active = false;
		}
	}
	
	public virtual bool isActiveFor (BBCharacter character) {
		
		if (character == null) {
			return false;
		}
		
		if (conditions.Count == 0) {
			return true;
		}
		
		ArrayList prohibitionResults = new ArrayList();
		bool aResult;
		// Conditions are checked in order, and the first failing range or required entry ends the
		// scan. An entry with several keys is checked only by the first of range, required and
		// prohibited.
		foreach (Hashtable condition in conditions) {
			if (condition["range"] != null) {
				ArrayList range = condition["range"] as ArrayList;
				aResult = checkRange(range, character);
				if (aResult == false) {
					return false;
				}
			} else if (condition["required"] != null) {
				ArrayList required = condition["required"] as ArrayList;
				aResult = checkRequired(required, character);
				if (aResult == false) {
					return false;
				}
			} else if (condition["prohibited"] != null) {	
				ArrayList prohibited = condition["prohibited"] as ArrayList;
				aResult = checkProhibited(prohibited, character);
				prohibitionResults.Add(aResult);
			}				
		}
		
		// The link fails only if every prohibited entry found a held item. Example: with two
		// prohibited entries, holding an item from just one leaves a true result, so the link
		// stays open.
		if (prohibitionResults.Count > 0) {
			bool prohibitionResult = true;
			foreach (bool pResult in prohibitionResults) {
				if (pResult == true) {
					prohibitionResult = false;
				}
			}
			if (prohibitionResult == true) {
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Passes when any entry matches: either a string ID is held, or a hash entry's quantity lies
	/// within its inclusive "lo..hi" range, such as "2..5" accepting 2 through 5.
	/// </summary>
	public bool checkRange (ArrayList items, BBCharacter character) {
		
		foreach (object condition in items) {
			
			if (condition.GetType() == typeof(string)) {
				
				if (character.carryingItem(condition as string)) {
					return true;
				}
			} else if (condition.GetType() == typeof(Hashtable)) {
				
				Hashtable itemHash = condition as Hashtable;
				string gameID = itemHash["gameID"] as string;
				string qtyRange = itemHash["qtyRange"] as string;
				
				string[] comparator = qtyRange.Split(new string[] {".."}, System.StringSplitOptions.None);
				int lowerBound = int.Parse(comparator[0]);
				int upperBound = int.Parse(comparator[1]);
				
				if (character.inventoryItemQuantity(gameID) >= lowerBound &&
					character.inventoryItemQuantity(gameID) <= upperBound ) {
					return true;	
				}
				
			}
		}
		return false;
	}
		
	/// <summary>
	/// Passes when any entry matches: a string ID is held, a comparison against another item's
	/// quantity holds, or the held quantity reaches qty, which is one when absent.
	/// </summary>
	public bool checkRequired (ArrayList items, BBCharacter character) {
		
		foreach (object condition in items) {
			
			if (condition.GetType() == typeof(string)) {
				
				if (character.carryingItem(condition as string)) {
					return true;
				}
			} else if (condition.GetType() == typeof(Hashtable)) {
				
				Hashtable itemHash = condition as Hashtable;
				string gameID = itemHash["gameID"] as string;
				string qty = itemHash["qty"] == null ? null : "" + itemHash["qty"];
				
				// could be a comparison between inventory items
				if (qty != null && qty.Length > 2 && "<>=".IndexOf(qty[0]) >= 0) {
					string comp = qty.Substring(0,1);
					if (comp == "<" || comp == ">" || comp == "=") {
						if (checkComparison(gameID, comp, qty.Substring(1), character)) {
							return true;
						}
					}
				} else {
					int requiredQty = 1;
					if (qty != null) {
						requiredQty = int.Parse("" + qty);
					}
									
					if (character.inventoryItemQuantity(gameID) >= requiredQty) {
						return true;
					}
				}
				
			}
		}
		return false;
	}
	
	public bool checkComparison (string gameID, string comparator, string comparisonID, BBCharacter character) {

		int playerCarries = character.inventoryItemQuantity(gameID);
		int comparisonInt = character.inventoryItemQuantity(comparisonID);
		
		if (comparator == "=" && playerCarries == comparisonInt) {
			return true;
		}
		if (comparator == "<" && playerCarries < comparisonInt) {
			return true;
		}
		if (comparator == ">" && playerCarries > comparisonInt) {
			return true;
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Returns false as soon as any listed item is held (at least qty, default one), and true when
	/// none are.
	/// </summary>
	public bool checkProhibited (ArrayList items, BBCharacter character) {
		
	
		foreach (object condition in items) {
			
			if (condition.GetType() == typeof(string)) {
				
				if (character.carryingItem(condition as string)) {
					return false;
				}
			} else if (condition.GetType() == typeof(Hashtable)) {

				Hashtable itemHash = condition as Hashtable;
				string gameID = itemHash["gameID"] as string;
				int qty = itemHash["qty"] == null ? 1 : int.Parse("" + itemHash["qty"]);
				
				if (character.inventoryItemQuantity(gameID) >= qty) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Replaces the section number inside each link word with its label from the map; sections
	/// missing from the map are left unchanged. Example: 12 mapped to "XII".
	/// </summary>
	public void setDisplaySectionWithMap (Hashtable sectionMap) {
		
		string gameID = "" + sectionID;
		string displayString = sectionMap[gameID] as string;
		
		if (displayString == null) {
			return;
		}

		for (int i = 0; i < linkWords.Count; i++) {
			linkWords[i] = (linkWords[i] as string).Replace(gameID, displayString);	
		}
	}
}
