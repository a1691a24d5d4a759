/*
 * Holds one inventory entry's counts, stats and combat values, and converts it to and from a
 * Hashtable archive keyed by field name. Items are built from an archive, from arguments with
 * defaults, or by deepCopy. updateWithBook later refreshes stat, attack, defend and bonus values
 * from the book while keeping quantities. inventoryDescription turns an item into display text and
 * prefers a configured template for its gameID.
 */
using System;
using System.Collections;

public class BBInventoryItem  
{
	public string gameID;
	public int quantity;
	public string type;
	public string name;
	public int slots;
	public int pickupOrder;

	public string statID;
	public int statValue;
	
	public bool equipped;
	public string bonusID;
	public int bonusValue;
	public int attackValue;
	public int defendValue;
	/// <summary>
	/// Base quantity that setNoBonus copies back into quantity; resetQuantity changes both
	/// together.
	/// </summary>
	public int preBonusQuantity;
	public int damageModifier;
	public int diceValue;
	public int baseValue;

	/// <summary>
	/// Strings are read with as, so a missing or non-string value becomes null. statID and bonusID
	/// are set only when present, which matches archiveRepresentation leaving them out when null.
	/// </summary>
	public BBInventoryItem(Hashtable archive)
	{
		quantity = BBSystemHelper.intFromHashObject(archive["quantity"]);
		statValue = BBSystemHelper.intFromHashObject(archive["statValue"]);
		bonusValue = BBSystemHelper.intFromHashObject(archive["bonusValue"]);
		slots = BBSystemHelper.intFromHashObject(archive["slots"]);
		damageModifier = BBSystemHelper.intFromHashObject(archive["damageModifier"]);
		diceValue = BBSystemHelper.intFromHashObject(archive["diceValue"]);
		baseValue = BBSystemHelper.intFromHashObject(archive["baseValue"]);
		attackValue = BBSystemHelper.intFromHashObject(archive["attackValue"]);
		defendValue = BBSystemHelper.intFromHashObject(archive["defendValue"]);
		pickupOrder = BBSystemHelper.intFromHashObject(archive["pickupOrder"]);
		preBonusQuantity = BBSystemHelper.intFromHashObject(archive["preBonusQuantity"]);

		gameID = archive["gameID"] as string;
		type = archive["type"] as string;
		name = archive["name"] as string;

		if(archive["statID"] != null)
			statID = archive["statID"] as string;
		
		if(archive["bonusID"] != null)
			bonusID = archive["bonusID"] as string;
	}

	public BBInventoryItem(string anID, string aType, string aName) : this(anID, aType, aName, 1, 0)
	{

	}

	/// <summary>
	/// A null type becomes "hidden", which BBInventorySorter.filteredList leaves out, and a null
	/// name falls back to gameID. attack and defend start at 1 and the other numbers at 0.
	/// </summary>
	public BBInventoryItem(string anID, string aType, string aName, int qty, int newSlots)
	{
		gameID = anID;
		type = aType;
		if(type == null) 
			type = "hidden";
		name = aName;
		if(name == null)
			name = gameID;
		quantity = qty;
		preBonusQuantity = qty;
		slots = newSlots;

		statID = null;
		statValue = 0;
		bonusID = null;
		bonusValue = 0;
		damageModifier = 0;

		equipped = false;
		attackValue = 1;
		defendValue = 1;
		baseValue = 0;
		diceValue = 0;
		pickupOrder = 0;
	}

	public Hashtable archiveRepresentation()
	{
		Hashtable hash = new Hashtable();

		hash["quantity"] = quantity;
		hash["statValue"] = statValue;
		hash["bonusValue"] = bonusValue;
		hash["slots"] = slots;
		hash["diceValue"] = diceValue;
		hash["baseValue"] = baseValue;
		hash["attackValue"] = attackValue;
		hash["defendValue"] = defendValue;
		hash["pickupOrder"] = pickupOrder;
		hash["preBonusQuantity"] = preBonusQuantity;
		hash["damageModifier"] = damageModifier;
		hash["gameID"] = gameID;
		hash["type"] = type;
		hash["name"] = name;

		if(statID != null)
			hash["statID"] = statID;

		if(bonusID != null)
			hash["bonusID"] = bonusID;	

		return hash;
	}

	public BBInventoryItem deepCopy()
	{
		// The constructor sets preBonusQuantity to quantity, so it is copied again afterwards to
		// keep a base value that differs.
		BBInventoryItem item = new BBInventoryItem(gameID, type, name, quantity, slots);
		item.statValue = statValue;
		item.bonusValue = bonusValue;
		item.attackValue = attackValue;
		item.defendValue = defendValue;
		item.diceValue = diceValue;
		item.baseValue = baseValue;
		item.pickupOrder = pickupOrder;
		item.preBonusQuantity = preBonusQuantity;
		item.damageModifier = damageModifier;
		item.statID = statID;
		item.bonusID = bonusID;

		return item;
	}

	public void setNoBonus()
	{
		quantity = preBonusQuantity;
	}

	public void resetQuantity(int aQuantity)
	{
		quantity = aQuantity;
		preBonusQuantity = aQuantity;
	}

	/// <summary>
	/// Example with name Sword and statValue 2: modifier 3 gives "Sword 2d6+3", -1 gives "Sword
	/// 2d6-1" because the negative number carries its own sign, and 0 gives "Sword 2d6".
	/// </summary>
	public string damageDescription()
	{
		if (statValue == 0)
		{
			return inventoryDescription();
		} 

		string description = name + " " + statValue + "d6";
		if (damageModifier > 0)
			description += "+";
		if (damageModifier != 0)
			description += damageModifier;
		return description;
	}

	/// <summary>
	/// &lt;quantity&gt; and &lt;dice&gt; stay in the text when their values are not positive, while
	/// &lt;base&gt; is always replaced with a signed number. So "&lt;dice&gt;&lt;base&gt;" with
	/// diceValue 2 and baseValue 0 becomes "2D6+0".
	/// </summary>
	public string fillDescriptionTemplate(string template)
	{
		string display = template;
		if(quantity > 0)
		{
			string quantityString = string.Empty + quantity;
			display = display.Replace("<quantity>", quantityString);
		}
		
		if(diceValue > 0)
		{
			string diceString = string.Empty + diceValue + "D6";
			display = display.Replace("<dice>", diceString);
		}
		
		if(baseValue > 0)
		{
			string baseString = "+" + baseValue;
			display = display.Replace("<base>", baseString);
		}
		
		if(baseValue < 0)
		{
			string baseString = string.Empty + baseValue;
			display = display.Replace("<base>", baseString);
		}
		
		if(baseValue == 0)
		{
			display = display.Replace("<base>", "+0");
		}

		return display;
	}

	public string inventoryDescription()
	{
		string customDescription = BBConfigManager.instance.stringForKey("inventoryDisplay_" + gameID);
		if(customDescription != null)
			return fillDescriptionTemplate(customDescription);

		if(type == "playerName")
			return "Name:" + name;

		if(type == "proxy")
			return name + " VIT:" + quantity;

		if(type == "damage")
		{
			string display = BBConfigManager.instance.stringForKey("inventoryDisplay_" + type);
			display = display.Replace("<name>", name);
			display = fillDescriptionTemplate(display);
			return display;
		}
		
		//if we have slots, this is a bag of some sort
		if(slots > 0)
		{
			// Bag example: name Backpack, quantity 3 and slots 8 give "Backpack:3/8".
			return name + ":" + quantity + "/" + slots;
		}
		
		// quantity 12 gives "Arrows x12"; a quantity of 0 or 1 falls through to the bare name.
		if(quantity > 1 && slots == 0)
		{
			return name + " x" + quantity;
		}
		
		return name;
	}

	/// <summary>
	/// Leaves quantity, slots and pickupOrder alone, and skips section and roll items or a gameID
	/// the book lacks. Values are turned into strings before int.Parse, so boxed numbers and
	/// numeric strings both parse.
	/// </summary>
	public void updateWithBook(BBBook theBook)
	{
		if(type == "section")
			return;

		if(type == "roll")
			return;

		Hashtable archive = theBook.gameObjectWithID(gameID);
		if(archive == null)
			return;

		if(archive["statID"] != null)
		{
			statID = archive["statID"] as string;
			statValue = int.Parse(string.Empty + archive["statValue"]);
		}
		
		if(archive["attackValue"] != null)
			attackValue = int.Parse(string.Empty + archive["attackValue"]);
		
		if(archive["defendValue"] != null)
			defendValue = int.Parse(string.Empty + archive["defendValue"]);
		
		if(archive["bonusID"] != null)
		{
			bonusID = archive["bonusID"] as string;
			bonusValue = int.Parse(string.Empty + archive["bonusValue"]);
		}
	}
}
