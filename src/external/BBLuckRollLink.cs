/*
 * A dice-roll link that tests the roll total against one of the character's stats, "fitness"
 * unless the record names another. rollDidCompleteWithTotal stores the result and awards a pass or
 * fail item. The popup text and button methods read didPass and diceResultsTotal, so they depend
 * on it having run first.
 */
using UnityEngine;
using System.Collections;

public class BBLuckRollLink : BBRollLink
{
    public bool didPass;
    public int diceResultsTotal;
    public string statID = "fitness"; 
    
    public BBLuckRollLink(Hashtable aRecord) : base(aRecord)
    {
        if(record["statID"]!=null)
        {
            statID = record["statID"] as string; 
        }
    }
    
    public override BBLinkType activeLinkType()
    {
        return BBLinkType.ROLL;
    }
    
    /// <summary>
    /// A roll passes when it does not exceed the stat's quantity. With a stat of 7, a total of 7
    /// passes and earns gameID + "PASS", while 8 earns gameID + "FAIL".
    /// </summary>
    public override void rollDidCompleteWithTotal(int resultsTotal)
    {
        diceResultsTotal = resultsTotal;
        pickupLinkItem(1);
        didPass = false;
                
        BBInventoryItem statItem = BBGameController.instance.character.inventoryItem(statID);

        if(diceResultsTotal <= statItem.quantity)
        {   
            string passKey = gameID + "PASS"; 
            didPass = true;
            BBInventoryItem linkWinItem = new BBInventoryItem(passKey, "roll", passKey, 1, 0);
            BBGameController.instance.character.pickupItem(linkWinItem);
        }
        else
        {   
            string failKey = gameID + "FAIL";             
            BBInventoryItem linkFailItem = new BBInventoryItem(failKey, "roll", failKey, 1, 0);
            BBGameController.instance.character.pickupItem(linkFailItem);
        }
        
        // Called for one of the stat after either outcome.
        BBGameController.instance.character.dropItemWithID(statID,1); 
    }

    /// <summary>
    /// Reads the stat after rollDidCompleteWithTotal has called dropItemWithID, so
    /// &lt;statValue&gt; shows the stat as it stands after that call.
    /// </summary>
    public override string simpleRollPopupContent()
    {
        BBInventoryItem statItem = BBGameController.instance.character.inventoryItem(statID);
        string configKey = "luck roll pass";
        if(!didPass)
        {
            configKey = "luck roll fail";
        }
        
        string statValStr = string.Empty + statItem.quantity;
        string resultValStr = string.Empty + diceResultsTotal;
        
        return BBConfigManager.instance.stringForKey(configKey).Replace("<statValue>",statValStr).Replace("<rollValue>",resultValStr);
    }
    
    public override string simpleRollPopupOkButton()
    {
        if(didPass)
        {
            return BBConfigManager.instance.stringForKey("luck roll pass ok");
        }
        else
        {
            return BBConfigManager.instance.stringForKey("luck roll fail ok");
        }
    } 
}
