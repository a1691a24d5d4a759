/*
 * Popup link that asks a riddle and checks typed guesses against a comma-separated answer list.
 * showGuess displays the question, adding hint or hint2 once the next guess number reaches their
 * thresholds. guessRiddle counts the guess and, on a miss with guesses left, shows the question
 * again. Otherwise it gives gameID plus gameID followed by PASS or FAIL, then closes.
 */
using System;
using System.Collections;

using UnityEngine;

public class BBRiddleLink : BBPopupLink {
	
	public int currentGuess;
	public int maxGuesses;
	public int hintGuessCount;
	public int hint2GuessCount;
	public string riddleQuestion;
	public string riddleAnswers;
	public string hint;
	public string hint2;
	
	private int guessCount;
	
	public BBRiddleLink (Hashtable aRecord) : base(aRecord) {
		
		maxGuesses = 1;
		// With the default of 1000, a hint appears only from the thousandth guess on, so records
		// must set these thresholds to show hints.
		hintGuessCount = 1000;
		hint2GuessCount = 1000;
		if (record["maxGuesses"] != null) {
			maxGuesses = BBSystemHelper.intFromHashObject(record["maxGuesses"]);
	   }
		if (record["HintGuess#"] != null) {
			hintGuessCount = BBSystemHelper.intFromHashObject(record["HintGuess#"]);
	   }
		if (record["Hint2Guess#"] != null) {
			hint2GuessCount = BBSystemHelper.intFromHashObject(record["Hint2Guess#"]);
	   }
		if (record["riddleQuestion"] != null) {
			riddleQuestion = record["riddleQuestion"] as string;	
		}
		if (record["riddleAnswers"] != null) {
			riddleAnswers = record["riddleAnswers"] as string;	
		}
		if (record["Hint"] != null) {
			hint = record["Hint"] as string;	
		}
		if (record["Hint2"] != null) {
			hint2 = record["Hint2"] as string;	
		}
		riddleAnswers = riddleAnswers.ToLower();
	}
	
	public override BBLinkType activeLinkType () {
		return BBLinkType.RIDDLE;
	}
	
	public override void doPopup () {
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
		showGuess();
	}
    
	public override void performPopupButtonAction (int actionIndex) {
		Debug.Log("guessRiddle");
		guessRiddle(BBUIPopupPanel.sharedPopupPanel.inputString());
	}
	
	void showGuess () {
		
		string content = riddleQuestion;
		string hintStr = BBConfigManager.instance.stringForKey("riddle hint");
		// Both hints require hintGuessCount above zero, and hint2 replaces the first hint rather
		// than adding to it. Example: HintGuess# 2 and Hint2Guess# 3 show no hint on try 1, hint
		// on try 2 and only hint2 on try 3.
		if (hintGuessCount > 0) {
			if (guessCount + 1>= hintGuessCount) {
				hintStr = hintStr.Replace("<insert>", hint);
				content = riddleQuestion + "\n" + hintStr;	
			}
			if (guessCount + 1 >= hint2GuessCount) {
				hintStr = BBConfigManager.instance.stringForKey("riddle hint").Replace("<insert>", hint2);
				content = riddleQuestion + "\n" + hintStr;	
			}
		}
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(content);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("riddle guess"));
		BBUIPopupPanel.sharedPopupPanel.setInputLabel("type your guess here");
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "guessRiddle", this);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	void guessRiddle (string inputString) {
		
		guessCount++;
		bool didPass = false;
		// Both guess and answers are trimmed, lowercased and stripped of every space, so "Old Man"
		// matches "oldman".
		string guess = inputString.Trim().ToLower().Replace(" ", string.Empty);
		foreach (string answer in riddleAnswers.Split(',')) {
			if (guess.Equals(answer.Trim().ToLower().Replace(" ", string.Empty))) {
				didPass = true;
			}
		}
		
		// Example: with maxGuesses 3, misses on guesses 1 and 2 reopen the question, and a miss on
		// guess 3 ends with FAIL.
		if (!didPass && guessCount < maxGuesses) {
			showGuess();
			return;
		}
		
		string resultID = gameID + (didPass ? "PASS" : "FAIL");
		BBGameController.instance.character.pickupItem(new BBInventoryItem(gameID, "roll", gameID, 1, 0));
		BBGameController.instance.character.pickupItem(new BBInventoryItem(resultID, "roll", resultID, 1, 0));
		finishPopup();
	}
}
