/*
 * Shows up to three rolled dice and an optional signed base label, and lays them out centred on
 * the view. BBZombatController calls resetDice before each roll and setDiceResults once values are
 * in. Positions are tweened from the zeroed spots that resetDice leaves, and the test methods loop
 * through the one, two and three dice layouts.
 */
using System.Collections;
using UnityEngine;

public class BBZombatDiceView : MonoBehaviour {

	public UISprite[] dice;
	
	public BBUILabelContent baseLabel;
	
	/// <summary>
	/// The label's home position with x forced to 0; resetDice puts the label back here.
	/// </summary>
	Vector3 labelPosition;
	public int diceBase;
	
	public float diceSpacing = 55.0f;
	public float threeSpacing = 35.0f;
	public float labelSpacing = 45.0f;
	public float twoSpacing = 45.0f;
	public float noLabelOffset = -10.0f;
	
	public float diceScaleFactor = 0.8f;
	
	public string diceSuffix = "dice~ipad";
	
	/// <summary>
	/// Shared by the test cycle: test1 clears it, test2 and test3 each add a die, and test4 reuses
	/// three dice with a base of -1.
	/// </summary>
	ArrayList testResults = new ArrayList();
	
	void Start () {
		labelPosition = baseLabel.gameObject.transform.localPosition;
		labelPosition.x = 0;
		resetDice();
	}
	
	public void test1() {
		resetDice();		
		
		testResults.Clear();
		testResults.Add(3);
		
		setDiceResults(testResults,0);
		
		Invoke("test2",3.0f);
	}
	
	public void test2() {
		resetDice();
		
		testResults.Add(4);
		
		setDiceResults(testResults,0);
		
		Invoke("test3",3.0f);
	}
	
	public void test3() {
		resetDice();
		
		testResults.Add(2);
		
		setDiceResults(testResults,0);
		
		Invoke("test4",3.0f);
	}
	
	public void test4() {
		resetDice();
		
		setDiceResults(testResults,-1);
		
		Invoke("test1",3.0f);
	}
	
	/// <summary>
	/// Every die goes back to the local origin and is hidden, so each later layout tweens out from
	/// the centre.
	/// </summary>
	public void resetDice() {
		foreach( UISprite die in dice ) {
			die.gameObject.transform.localPosition = Vector3.zero;
			die.gameObject.SetActive(false);
		}
		
		baseLabel.setLabelContent("");
		
		baseLabel.gameObject.transform.localPosition = labelPosition;
		baseLabel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// A base of 3 shows "+3", -1 shows "-1" and 0 hides the label. Only 1, 2 or 3 results are laid
	/// out; any other count leaves the dice hidden.
	/// </summary>
	public void setDiceResults( ArrayList rolledResults, int baseValue ) {
		diceBase = baseValue;
		
		if ( baseValue < 0 ) {
			baseLabel.gameObject.SetActive(true);
			baseLabel.setLabelContent(""+baseValue);
		} 
		
		if ( baseValue > 0 ) {
			baseLabel.gameObject.SetActive(true);
			baseLabel.setLabelContent("+"+baseValue);
		} 
		
		if ( baseValue == 0 ) {
			baseLabel.gameObject.SetActive(false);
			baseLabel.setLabelContent("");
		}
		
		if ( rolledResults.Count == 1 ) {
			singleDie( (int)rolledResults[0] );
		}
		
		if ( rolledResults.Count == 2 ) {
			twoDice( (int)rolledResults[0], (int)rolledResults[1] );
		}
		
		if ( rolledResults.Count == 3 ) {
			threeDice( (int)rolledResults[0], (int)rolledResults[1], (int)rolledResults[2] );
		}
	}
	
	private void singleDie( int dieValue0 ) {
		setDieValue(dieValue0,0);
		
		if ( diceBase != 0 ) {
			// With the default labelSpacing of 45, the label moves to x=22.5 and the die to
			// x=-22.5.
			baseLabel.gameObject.transform.localPositionTo(0.20f, new Vector3(labelSpacing/2, labelPosition.y, labelPosition.z));
			dice[0].gameObject.transform.localPositionTo(0.20f, new Vector3(labelSpacing/-2,0,0));
		} else {
			dice[0].gameObject.transform.localPosition = new Vector3(-noLabelOffset,0,0);
		}
	}

	private void twoDice( int dieValue0, int dieValue1 ) {
		setDieValue(dieValue0,0);
		setDieValue(dieValue1,1);
		
		
		// With the default 55 spacing, a base widens the row from 110 to 165. The label then goes
		// to 82.5 and dice[0] to -82.5, while dice[1] stays at the centre. Without a base, the
		// dice go to -45 and 65 because the default noLabelOffset of -10 moves them right by 10.
		float totalWidth = ( diceSpacing * 2 );
		
		if ( diceBase != 0 ) {
			totalWidth += diceSpacing;
			
			baseLabel.gameObject.transform.localPositionTo(0.20f, new Vector3(totalWidth/2, labelPosition.y, labelPosition.z));
			dice[0].gameObject.transform.localPositionTo(0.20f, new Vector3(totalWidth/-2,0,0));
		}
		else {
			dice[0].gameObject.transform.localPositionTo(0.20f, new Vector3(totalWidth/-2-noLabelOffset,0,0));
			dice[1].gameObject.transform.localPositionTo(0.20f, new Vector3(totalWidth/2-noLabelOffset,0,0));
		}
	}
	
	private void threeDice( int dieValue0, int dieValue1, int dieValue2 ) {
		setDieValue(dieValue0,0);
		setDieValue(dieValue1,1);
		setDieValue(dieValue2,2);
		
		
		// With the default 35 spacing and a base, the width is 140, so the dice land at -70, about
		// -23.3 and about 23.3 and the label at 70. Without a base, the width is 105, giving
		// -42.5, 10 and 62.5.
		float totalWidth = threeSpacing * 3;
		
		if ( diceBase != 0 ) {
			totalWidth += threeSpacing;
			
			baseLabel.gameObject.transform.localPositionTo(0.20f, new Vector3(totalWidth/2, labelPosition.y, labelPosition.z));
			dice[0].gameObject.transform.localPositionTo(0.20f, new Vector3(totalWidth/-2,0,0));
			dice[1].gameObject.transform.localPositionTo(0.20f, new Vector3(totalWidth/-2+totalWidth/3,0,0));
			dice[2].gameObject.transform.localPositionTo(0.20f, new Vector3(totalWidth/-2+totalWidth/3+totalWidth/3,0,0));
		} else {
			dice[0].gameObject.transform.localPositionTo(0.20f, new Vector3(totalWidth/-2-noLabelOffset,0,0));
			dice[1].gameObject.transform.localPositionTo(0.20f, new Vector3(-noLabelOffset,0,0));
			dice[2].gameObject.transform.localPositionTo(0.20f, new Vector3(totalWidth/2-noLabelOffset,0,0));
		}
	}
	
	private void setDieValue(int dieValue, int index) {
		dice[index].gameObject.SetActive(true);
		
		// The sprite name is the face value joined to diceSuffix, so a 4 looks up "4" followed by
		// that suffix.
		dice[index].spriteName = ""+dieValue+diceSuffix;
		dice[index].MakePixelPerfect();
		// Applied after MakePixelPerfect, so the factor scales the pixel-perfect size of the new
		// sprite.
		dice[index].gameObject.transform.localScale *= diceScaleFactor;
	}
}
