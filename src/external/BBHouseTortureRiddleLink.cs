/*
 * A riddle link that shows a question in a text-input popup and scores the typed guess against a
 * comma-separated answer list from its record. The constructor reads limits, hints and answers
 * from the record. doPopup hides the page buttons and calls showGuess. performPopupButtonAction
 * records the guess, awards an item for each matching answer, and then gives the character the
 * link's own item, after which isActiveFor returns false.
 */
using UnityEngine;
using System.Collections;

public class BBHouseTortureRiddleLink : BBPopupLink
{
    public int currentGuess;
    public int maxGuesses;
    public int hintGuessCount;
    public int hint2GuessCount;
    public string riddleQuestion;
    public string riddleAnswers = string.Empty;
    public string hint;
    public string hint2;
    
    int guessCount;
    
    public BBHouseTortureRiddleLink(Hashtable aRecord) : base(aRecord)
    {
        // The hint thresholds default to 1000, so a hint appears only when the record sets a low
        // threshold.
        maxGuesses = 1; 
        hintGuessCount = 1000;
        hint2GuessCount = 1000;
        
        if(record["maxGuesses"]!=null)
        {
            maxGuesses = BBSystemHelper.intFromHashObject(record["maxGuesses"]); 
        }
        if(record["HintGuess#"]!=null)
        {
            hintGuessCount = BBSystemHelper.intFromHashObject(record["HintGuess#"]); 
        }  
        if(record["Hint2Guess#"]!=null)
        {
            hint2GuessCount = BBSystemHelper.intFromHashObject(record["Hint2Guess#"]); 
        }    
        if(record["riddleQuestion"]!=null)
        {
            riddleQuestion = record["riddleQuestion"] as string;
        }
        if(record["riddleAnswers"]!=null)
        {
            riddleAnswers = record["riddleAnswers"] as string;
        }   
        if(record["Hint"]!=null)
        {
            hint = record["Hint"] as string; 
        }
        if(record["Hint2"]!=null)
        {
            hint2 = record["Hint2"] as string; 
        }
        // Stored in lower case, and normalized again per answer when a guess is checked.
        riddleAnswers = riddleAnswers.ToLower();   
    }
    
    public override bool isActiveFor(BBCharacter character)
    {
        // The link stays active until the character holds its own item, which
        // performPopupButtonAction grants after a single guess.
        if(character.carryingItem(gameID))
        {
            return false;
        } 
        return true;
    }
    
    public override BBLinkType activeLinkType()
    {
        return BBLinkType.RIDDLE;
    }
    
    public override void doPopup()
    {
        BBNotificationServer.instance.postNotification("BBHidePageButtons");

        showGuess();
    }
    
    public override void performPopupButtonAction(int actionIndex)
    {   
        string strInput = BBUIPopupPanel.sharedPopupPanel.inputString();
        
        Debug.Log("GUESS: " + strInput);
        
        // Every guess, right or wrong, is kept as a "knowledge" item. Its text comes from a
        // configured template with the guess in place of "<insert>".
        string item_name = BBConfigManager.instance.stringForKey("house of hell riddle item name").Replace("<insert>",strInput);
        // The key depends only on the section, so every guess in one section uses the same item
        // ID.
        string itemKey = "riddleItemSection_" + BBGameController.instance.section.sectionID; //unique to section
        BBInventoryItem riddleItem = new BBInventoryItem(itemKey, "knowledge", item_name, 1, 0);
        BBGameController.instance.character.pickupItem(riddleItem);
        
        string[] arrAnswers = riddleAnswers.Split(',');
        // The guess and each answer are trimmed, lower-cased and stripped of spaces, so "Black
        // Cat" matches an answer of " blackcat".
        string strInputLC = strInput.Trim().ToLower().Replace(" ",string.Empty);
        foreach(string strAnswer in arrAnswers)
        {   
            string strAnswerLC = strAnswer.Trim().ToLower().Replace(" ",string.Empty);
            if(strInputLC.Equals(strAnswerLC))//good answer
            {
                // The awarded ID comes from a configured template filled with the normalized
                // guess.
                string gameID = BBConfigManager.instance.stringForKey("house of hell riddle item gameID").Replace("<insert>",strInputLC);
                Debug.Log("GOT IT!!" + strInputLC + " " + gameID);
                BBGameController.instance.character.pickupItemWithID(gameID,1);             
            }
        }
        
        pickupLinkItem(1);
        finishPopup();
    }   
    
    public void pickupLinkItem(int quantity)
    {       
        // Its ID is the link's gameID, which isActiveFor checks for.
        BBInventoryItem linkItem = new BBInventoryItem(gameID, "roll", gameID, quantity, 0);
        BBGameController.instance.character.pickupItem(linkItem);

    }  
    
    void showGuess()
    {
        string content = riddleQuestion;
        string hintLabel = BBConfigManager.instance.stringForKey("riddle hint");

        // With guessCount at 0, a threshold of 1 shows the first hint. When hint2GuessCount is
        // also reached, the second hint replaces the first rather than being added to it.
        if(hintGuessCount>0)
        {
            if(guessCount+1 >= hintGuessCount)
            {
                hintLabel = hintLabel.Replace("<insert>",hint);
                content = riddleQuestion + "\n" + hintLabel;
            }   
            
            if(guessCount+1 >= hint2GuessCount)
            {
                hintLabel = BBConfigManager.instance.stringForKey("riddle hint").Replace("<insert>",hint2);
                content = riddleQuestion + "\n" + hintLabel;
            }
        }     
        
        BBUIPopupPanel.sharedPopupPanel.setPopupContents(content);
                
        BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
        BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("riddle guess"));
        
        BBUIPopupPanel.sharedPopupPanel.setInputLabel("type your guess here");
        BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "guessRiddle", this);
        
        BBUIPopupPanel.sharedPopupPanel.showPopup();
    }
}
