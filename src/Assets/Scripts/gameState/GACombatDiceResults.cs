/*
 * Holds one side's dice for a combat exchange. setDiceResults shows the values and keeps them with
 * their total, and setBigIndex lays the dice in a row with one enlarged. doesHit compares the dice
 * with the other side's panel, and guaranteedHitVsDiceCount compares them with a dice count. The
 * combat controller keeps one instance per side.
 */
using UnityEngine;
using System.Collections.Generic;

public class GACombatDiceResults : MonoBehaviour {
	
	public GADiceDisplay[] dice;
	
	public float smallSpacing = 50f;
	public float bigSpacing = 75f;
	public float bigIndexPixelShift = 5f;
	public float smallZeroIndexShift = 10f;
	
	/// <summary>
	/// Survives reset, which only hides the dice, until the next setDiceResults.
	/// </summary>
	private List<int> currentResults = new List<int>();
	public int total;
	public int fitnessBonus = 0;
	
	/// <summary>
	/// Debug sample: shows six fixed values, then enlarges index 4 one second later.
	/// </summary>
	public void test () {
		reset ();
		System.Collections.ArrayList fakeResults = new System.Collections.ArrayList();
		fakeResults.Add(6);
		fakeResults.Add(6);
		fakeResults.Add(5);
		fakeResults.Add(3);
		fakeResults.Add(3);
		fakeResults.Add(1);
		setDiceResults(fakeResults);
		this.Invoke("test2", 1f);
	}
	public void test2 () {
		setBigIndex(4);
	}
	
	public void reset () {
		gameObject.setChildrenActive(false);
	}
	
	/// <summary>
	/// With default spacing and bigIndex 1: die 0 sits at x 10, die 1 at 85 but is drawn at 90, and
	/// die 2 at 135. Small dice sit 6 lower.
	/// </summary>
	public void setBigIndex ( int bigIndex) {
		Vector3 pos = Vector3.zero;
		for (int i = 0; i < dice.Length; i ++) {
			if (i == bigIndex) {
				if (i > 0 ) {
					pos.x += bigSpacing;
				}
				pos.y = 0;
				dice[i].isSmall = false;
				pos.x += bigIndexPixelShift;
				dice[i].transform.localPosition = pos;
				pos.x -= bigIndexPixelShift;
			} else { 
				if (i == 0) {
					pos.x += smallZeroIndexShift;
				} else {
					pos.x += smallSpacing;
				}
				pos.y = -6;
				dice[i].isSmall = true;
				dice[i].transform.localPosition = pos;
			}
			dice[i].redraw();
		}
		
	}
	
	/// <summary>
	/// Past the end it returns 0, which doesHit treats as an unopposed die.
	/// </summary>
	public int resultAtIndex (int index) {
		if (currentResults.Count <= index) {
			return 0;
		}
		return currentResults[index];
	}
	
	
	
	/// <summary>
	/// The dice array needs at least as many entries as results.
	/// </summary>
	public void setDiceResults(System.Collections.ArrayList results) {
		currentResults.Clear ();
		
		total = 0;
		for (int i = 0; i < results.Count; i ++) {
			dice[i].setValue( (int) results[i]);	
			dice[i].gameObject.SetActive(true);
			currentResults.Add((int) results[i]);
			total += (int) results[i];
		}
		
		BBAchievementController.instance.diceDidRollWithResults(results);
		
		setBigIndex(0);
	}

	//if there are 2 vs 3 matches against 2 enemy dice, this returns true
	public bool guaranteedHitVsDiceCount (int diceCount) {
		int count = 0;
		for (int i = 0; i < currentResults.Count; i ++) {
			if (currentResults[i] == 6) {
				count ++;
			}
		}
		if (fitnessBonus > 0 && count > 0) {
			return true;
		}
		if (count > diceCount) {
			return true;
		}
		if ( (count == diceCount) && (currentResults.Count > diceCount))	{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Walks both sorted panels pair by pair, highest first, enlarging each pair in turn; the first
	/// unequal pair decides. An attacker die with no opposing die hits. E.g. [5, 4] against [5, 3]
	/// hits on the second pair, while [4] against [4, 2] ties out and misses.
	/// </summary>
	public bool doesHit (GACombatDiceResults otherDice) {
		for (int i = 0; i < currentResults.Count; i ++) {
			setBigIndex(i);
			otherDice.setBigIndex(i);
			int attacker = currentResults[i] + fitnessBonus;
			int defender = otherDice.resultAtIndex(i);
			
			if (defender == 0) { //attacker has bigger than two dice. Catches out of bounds.
				return true;
			}
			if (defender < attacker) {
				return true;
			}
			if (defender > attacker) {
				return false;
			}
		}
		return false;
	}
	
}
