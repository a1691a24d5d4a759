/*
 * An achievement definition read from a Hashtable record: thumbnail, name, game ID, optional Game
 * Center ID, required game IDs, count and required image. didGainAchievement checks a set of held
 * items in order. It first looks for the key "ACH" plus the numeric ID, then the achievement's own
 * game ID when nothing is required, and otherwise requires every listed ID to be present with a
 * value of at least count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class BBAchievement {
	public string wallImage;
	public string description;
	public string gameID;
	private List<string> gameIDsRequired = new List<string>();
	public int count = 1;
	
	/// <summary>
	/// Stays -1 without a gameCenterID, and the ID key is then "ACH-1".
	/// </summary>
	public int achievementID = -1;
	public string imageRequired;
	public bool gainedAchievement;
	
	public BBAchievement(Hashtable @record) {
		if(@record["gameCenterID"] != null) {
			achievementID = BBSystemHelper.intFromHashObject(@record["gameCenterID"]);
		}
		ArrayList required = @record["required"] as ArrayList;
		if(required != null) {
			foreach(string idString in required) {
				gameIDsRequired.Add(idString);
			}
		}

		if((@record["type"] as string) == "imageAchievement") {
			// An image achievement takes its image from "file", or from "image" when "file" is
			// absent.
			imageRequired = @record["file"] as string;
			if(imageRequired == null && @record["image"] != null) {
				imageRequired = @record["image"] as string;
			}
		}

		wallImage = @record["thumbnail"] as string;
		description = @record["name"] as string;
		gainedAchievement = false;
		gameID = @record["gameID"] as string;
		if(@record.ContainsKey("count"))
			count = BBSystemHelper.intFromHashObject(@record["count"]);
	}

	public void dump() {
		Debug.Log("id:" + achievementID + " desc:" + description + " required:" + imageRequired + " thumb:" + wallImage);
	}

	public string shortName() {
		// Returns the text before the first colon, so "Hunter: win 10 fights" gives "Hunter"; with
		// no colon it returns the whole description.
		string[] colonSplit = description.Split(":"[0]);
		return colonSplit[0];
	}
	
	public static string idKeyWithAchievement(BBAchievement anAchievement) {
		return "ACH" + anAchievement.achievementID;
	}
	
	public static string idKeyWithID(int anInt) {
		return "ACH" + anInt;
	}
	
	public bool didGainAchievement(Hashtable allItemSet) {
		string idKey = idKeyWithAchievement(this);
		if(allItemSet.ContainsKey(idKey))
			return true;
		
		if(this.gameIDsRequired.Count == 0) {
			if(allItemSet.ContainsKey(this.gameID))
				return true;
			else
				return false;
		}
		
		foreach(string anID in this.gameIDsRequired) {
			if(allItemSet.ContainsKey(anID) == false)
				return false;
			// Values for required IDs must be boxed ints. With count 3, a set holding {"a": 2}
			// fails for "a".
			int inSet = (int)allItemSet[anID];
			if(inSet < this.count)
				return false;
		}
		return true;
	}
}
