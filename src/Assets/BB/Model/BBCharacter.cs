/*
 * Models a player character whose progress is held almost entirely as inventory items keyed by
 * game ID: visited sections, difficulty, death, name, stats and bonuses are all items with
 * quantities. modifyWithSection drives a section change. It purges temporary items, updates items
 * against the book once, applies the section's meta commands, records the visit and then calls
 * refreshStats. refreshStats rebuilds the shared typeMap and bonusItems, then derives equipped
 * items, stats and bonuses. The type lookups use typeMap when it is non-empty and otherwise scan
 * the whole inventory. State round-trips through archiveRepresentation and the Hashtable
 * constructor, which use the same keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BBCharacter {
    /// <summary>
    /// Starts at 1 and is updated only after a section is applied, because recentlyVisitedSection
    /// compares incoming section IDs against this value.
    /// </summary>
    public int currentSectionID;
    /// <summary>
    /// Counter handed to each newly created inventory entry as its pickupOrder and then
    /// incremented; mostRecentItemOfType relies on this ordering.
    /// </summary>
    public int pickupIndex;
    /// <summary>
    /// Guards updateItems so items are updated against the book only on the first modifyWithSection
    /// of this instance; deepCopy does not carry it over, so a copy updates again.
    /// </summary>
    private bool didUpdateItems;
    /// <summary>
    /// Source of game object metadata for pickups and drops; when null, modifyWithSection returns
    /// early and pickupItemWithID falls back to ad hoc items.
    /// </summary>
    public  BBBook book;
    /// <summary>
    /// Delegates with loadArrays true, so the type lists are read from config.
    /// </summary>
    public BBCharacter() : this(true) {
    }
    /// <summary>
    /// Maps gameID to BBInventoryItem; entries whose quantity drops to zero stay in the table, and
    /// carryingItem treats quantity &lt;= 0 as not carried.
    /// </summary>
    public Hashtable inventory          = new Hashtable();
    /// <summary>
    /// Holds items moved out by stash until unstash copies them back.
    /// </summary>
    public Hashtable stashedInventory   = new Hashtable();
    /// <summary>
    /// Maps an item type to an ArrayList of items that had nonzero quantity when buildTypeMap last
    /// ran; while empty, every lookup falls back to scanning inventory.
    /// </summary>
    private Hashtable typeMap           = new Hashtable();
    /// <summary>
    /// Items with a nonzero bonusValue whose type is neither an equip type nor healing or buff,
    /// collected by buildTypeMap and merged into equippedItems.
    /// </summary>
    private ArrayList bonusItems        = new ArrayList();
    public string mapPosition           = string.Empty;
    /// <summary>
    /// Filled from comma-separated config strings by loadTypeArrays; equipTypes picks the best item
    /// per type, stashTypes drives stash, and tempTypes drives purgeTemporaryItems.
    /// </summary>
    public ArrayList equipTypes         = new ArrayList();
    public ArrayList stashTypes         = new ArrayList();
    public ArrayList tempTypes          = new ArrayList();
    /// <summary>
    /// Passing false leaves the type lists empty, so deepCopy can copy them from the source instead
    /// of re-reading config.
    /// </summary>
    public BBCharacter(bool loadArrays) {
        currentSectionID = 1;
        if (loadArrays) { loadTypeArrays(); }
    }
    /// <summary>
    /// Rebuilds both inventories from nested hashtables keyed by gameID; the archive must hold
    /// "inventory" and "stashedInventory" tables, because a null table makes the foreach throw. The
    /// book is not restored, so it has to be assigned before modifyWithSection will do anything.
    /// </summary>
    public BBCharacter(Hashtable archive) {
        Hashtable invAll    = archive["inventory"] as Hashtable;
        foreach(string gameID in invAll.Keys) {
            inventory[gameID] = new BBInventoryItem(invAll[gameID] as Hashtable);
        }
        Hashtable invStash  = archive["stashedInventory"] as Hashtable;
        foreach(string gameID in invStash.Keys) {
            stashedInventory[gameID] = new BBInventoryItem(invStash[gameID] as Hashtable);
        }
        currentSectionID    = BBSystemHelper.intFromHashObject(archive["sectionID"]);
        pickupIndex         = BBSystemHelper.intFromHashObject(archive["pickupIndex"]);

        // seed array dependencies before inventory items
        loadTypeArrays();

        // The config "map_position" value is applied first and the archived value, when present,
        // overrides it.
        if (BBConfigManager.instance.stringForKey("map_position") != null) { mapPosition = BBConfigManager.instance.stringForKey("map_position"); }
        if (archive["mapPosition"] != null) { mapPosition = archive["mapPosition"] as string; }
    }
    /// <summary>
    /// Items are deep-copied per entry, but the book reference is shared and the type lists are new
    /// lists holding the same strings. typeMap and bonusItems start empty, so the copy's lookups
    /// scan inventory until its first refreshStats.
    /// </summary>
    public BBCharacter deepCopy() {
        BBCharacter anotherCharacter = new BBCharacter(false);
        anotherCharacter.book = book;
        anotherCharacter.equipTypes.AddRange(equipTypes);
        anotherCharacter.stashTypes.AddRange(stashTypes);
        anotherCharacter.tempTypes.AddRange(tempTypes);

        anotherCharacter.currentSectionID   = currentSectionID;
        anotherCharacter.pickupIndex        = pickupIndex;
        anotherCharacter.mapPosition        = mapPosition;
        foreach(string gameID in inventory.Keys) {
            BBInventoryItem item = ((BBInventoryItem)inventory[gameID]).deepCopy();
            anotherCharacter.inventory[gameID] = item;
        }
        foreach(string gameID in stashedInventory.Keys) {
            BBInventoryItem item = ((BBInventoryItem)stashedInventory[gameID]).deepCopy();
            anotherCharacter.stashedInventory[gameID] = item;
        }
        return anotherCharacter;
    }
    /// <summary>
    /// Keys here match those read by the Hashtable constructor, and inventories are archived item
    /// by item through archiveFromInventoryHash.
    /// </summary>
    public Hashtable archiveRepresentation() {
        Hashtable representation   = new Hashtable();
        representation["sectionID"]         = currentSectionID;
        representation["inventory"]         = archiveFromInventoryHash(inventory);
        representation["stashedInventory"]  = archiveFromInventoryHash(stashedInventory);
        representation["pickupIndex"]       = pickupIndex;
        representation["mapPosition"]       = mapPosition;
        return representation;
    }
    /// <summary>
    /// Each value must be a BBInventoryItem; any other value makes "as" yield null and the archive
    /// call throws.
    /// </summary>
    public Hashtable archiveFromInventoryHash(Hashtable hash) {
        Hashtable returnedHash  = new Hashtable();
        foreach(string gameID in hash.Keys) {
            BBInventoryItem item = hash[gameID] as BBInventoryItem;
            returnedHash[gameID] = item.archiveRepresentation();
        }
        return returnedHash;
    }
    /// <summary>
    /// Each key must be present in config, since a null string makes Split throw. Entries are split
    /// on commas without trimming, so "a, b" stores " b". AddRange appends, so calling this twice
    /// duplicates every entry.
    /// </summary>
    public void loadTypeArrays() {
        // Warning. this has to load before inventory items load, because BBInventoryItem gets tripped up by it.
        string raw  = BBConfigManager.instance.stringForKey("equipTypes");
        equipTypes.AddRange(raw.Split(','));

        string raw2 = BBConfigManager.instance.stringForKey("stashTypes");
        stashTypes.AddRange(raw2.Split(','));

        string raw3 = BBConfigManager.instance.stringForKey("tempTypes");
        tempTypes.AddRange(raw3.Split(','));
    }
    /// <summary>
    /// Difficulty is recorded as a one-quantity marker item, as are the next two modes, death and
    /// character creation.
    /// </summary>
    public void setNovice() {
        pickupItemWithID("DifficultyLevelNovice", 1);
    }
    public void setBookworm() {
        pickupItemWithID("DifficultyLevelBookworm", 1);
    }
    public void setClassic() {
        pickupItemWithID("DifficultyLevelClassic", 1);
    }
    /// <summary>
    /// A character counts as new until a "CharacterFullyCreated" item with positive quantity is in
    /// inventory.
    /// </summary>
    public bool isNewPlayer() {
        return (!carryingItem("CharacterFullyCreated"));
    }
    public void die() {
        pickupItemWithID("BBCharacterIsDead", 1);
    }
    public bool isDead() {
        return (carryingItem("BBCharacterIsDead"));
    }
    /// <summary>
    /// The order matters. purgeTemporaryItems and applySection both ask recentlyVisitedSection,
    /// which compares against currentSectionID, so that field is updated only after them; otherwise
    /// every incoming section would look recently visited and its commands would be skipped.
    /// </summary>
    public void modifyWithSection(BBSection section) {
        if (book == null) { // this is ok in editor mode
            Debug.Log("BOOK IS NULL IN MODIFY SECTION! please set the book to something thanks!");
            return;
        }
        purgeTemporaryItems(section.sectionID);
        if (!didUpdateItems) {
        	updateItems();
        }
        applySection(section);
        visitSection(section.sectionID);
        currentSectionID    = section.sectionID;
        refreshStats(); // new items may have bonuses
    }
    /// <summary>
    /// Calls updateWithBook on each inventory item exactly once per character instance.
    /// </summary>
    private void updateItems() {
        if (didUpdateItems) {
        	return;
        }
        didUpdateItems  = true;
        foreach(string gameID in inventory.Keys) {
            BBInventoryItem item    = inventory[gameID] as BBInventoryItem;
            item.updateWithBook(book);
        }
    }
    /// <summary>
    /// A recently visited section only records the visit again and skips its commands. A "filter"
    /// entry sets doneFiltering to its check result, and once it is true the following non-filter
    /// entries are skipped until another filter re-evaluates. For example, with [filter passes,
    /// pickup A, filter fails, pickup B], A is skipped and B is applied. Entries before any filter
    /// always run, and unknown types are ignored.
    /// </summary>
    private void applySection(BBSection theSection) {
        if (recentlyVisitedSection(theSection.sectionID)) {
            visitSection(theSection.sectionID);
            return;
        }
        bool doneFiltering  = false;
        foreach(Hashtable metaRaw in theSection.metaList) {
            string type = metaRaw["type"] as string;
            if (type == "filter") {
                doneFiltering = BBConfigManager.checkFilter(metaRaw);
            }
            else if (doneFiltering) {
                continue;   // we got our filter... we're done
            }
            else if (type == "mapPosition") {
                mapPosition = metaRaw["value"] as string;
            }
            else if (type == "pickup") {
                handleRaw(metaRaw["value"] as Hashtable, true);
            }
            else if (type == "drop") {
                handleRaw(metaRaw["value"] as Hashtable, false);
            }
            else if (type == "plus") {
                modItem(metaRaw["value"] as Hashtable, 1);
            }
            else if (type == "minus") {
                modItem(metaRaw["value"] as Hashtable, -1);
            }
            else if (type == "gameEngineCommand") {
                handleCommand(metaRaw["value"] as string);
            }
            else if (type == "stash") {
                stash();
            }
            else if (type == "unstash") {
                unstash();
            }
        }
    }
    /// <summary>
    /// The quantity comes from the item named by modifierID rather than from the raw data. For
    /// example, if that item holds 3, "plus" picks up 3 of gameID and "minus" drops 3. Nothing
    /// happens if that item has no inventory entry; an entry at zero quantity moves zero.
    /// </summary>
    public void modItem(Hashtable raw, int modifier) {
        string itemID   = raw["gameID"] as string;
        string modID    = raw["modifierID"] as string;

        // see who is getting modified
        BBInventoryItem itemToMod   = inventoryItem(modID);
        if (itemToMod == null) {
            return;
        }
        if (modifier < 0) {
            // -- is drop item with ID
            dropItemWithID(itemID, itemToMod.quantity);
        }
        else {
            // ++ is more item with ID
            pickupItemWithID(itemID, itemToMod.quantity);
        }
    }

    public void handleRaw(Hashtable raw, bool pickup) {
        string gameID   = raw["gameID"] as string;

        // Concatenating with "" turns the boxed value into a string for int.Parse, so a missing
        // qty becomes "" and throws FormatException.
        int qty = int.Parse("" + raw["qty"]);

        int slots       = BBSystemHelper.intFromHashObject(raw["slots"]);

          if (pickup) {
              pickupItemWithID(gameID, qty, slots);
          } else {
              dropItemWithID(gameID, qty, slots);
          }
    }
    /// <summary>
    /// The achievement controller is told before the merge. A carried item (quantity &gt; 0) is
    /// merged by incrementItem. Otherwise the passed object replaces any entry, including one at
    /// zero quantity, and takes the next pickupOrder.
    /// </summary>
    public void pickupItem(BBInventoryItem item) {
        if (BBAchievementController.instance != null) { BBAchievementController.instance.didPickup(item, this); }
        if (carryingItem(item.gameID)) {
            incrementItem(item);
        }
        else {
            item.pickupOrder    = pickupIndex++;
            inventory[item.gameID]      = item;
        }
    }
    /// <summary>
    /// Dropping something not carried is a no-op, so drops never create entries.
    /// </summary>
    public void dropItem(BBInventoryItem item) {
        if (!carryingItem(item.gameID)) {
            return;
        }
        decrementItem(item);
    }
    public void pickupItemWithID(string itemID, int quantity) {
        pickupItemWithID(itemID, quantity, 0);
    }
    /// <summary>
    /// Creates an item typed "hidden" whose name is its gameID; used when there is no book or no
    /// metadata for the ID.
    /// </summary>
    public void pickupAdHocItemWithID(string gameID, int quantity, int slots) {
        BBInventoryItem item    = new BBInventoryItem(gameID, "hidden", gameID, quantity, slots);
        pickupItem(item);
    }
    /// <summary>
    /// Builds the item from the book's metadata and takes gameID from the metadata itself. Each
    /// optional numeric field is parsed only when its key is present. A present statID or bonusID
    /// requires its paired value, because int.Parse("") throws.
    /// </summary>
    public void pickupItemWithID(string gameID, int quantity, int slots) {
        if (book == null) { // this is ok in editor mode
            Debug.Log("NO BOOK ASSIGNED TO CHARACTER");
            // the baddest quick fix
            pickupAdHocItemWithID(gameID, quantity, slots);
            return;
        }
        if (gameID == null) {
            Debug.Log("NO GAMEID TO PICKUP");
            return;
        }
        Hashtable metaData  = book.gameObjectWithID(gameID);
        if (metaData == null) {
			Debug.Log("CANNOT FIND GAME ID: " + gameID + ", creating AdHoc Item");
            pickupAdHocItemWithID(gameID, quantity, slots);
            return;
        }
        string type     = metaData["type"] as string;
        string name     = metaData["name"] as string;
        gameID          = metaData["gameID"] as string;

        BBInventoryItem item    = new BBInventoryItem(gameID, type, name, quantity, slots);

        item.damageModifier = BBSystemHelper.intFromHashObject(metaData["damageModifier"]);
        if(metaData["statID"] != null) {
            item.statID     = metaData["statID"] as string;
            item.statValue  = int.Parse("" + metaData["statValue"]);
        }
        if(metaData["attackValue"] != null) {
            item.attackValue    = int.Parse("" + metaData["attackValue"]);
        }
        if(metaData["defendValue"] != null) {
            item.defendValue    = int.Parse("" + metaData["defendValue"]);
        }
        if(metaData["base"] != null) {
            item.baseValue      = int.Parse("" + metaData["base"]);
        }
        if(metaData["dice"] != null) {
            item.diceValue      = int.Parse("" + metaData["dice"]);
        }
        if(metaData["bonusID"] != null) {
            item.bonusID        = metaData["bonusID"] as string;
            item.bonusValue     = int.Parse("" + metaData["bonusValue"]);
        }

        pickupItem(item);
    }
    public void dropItemWithID(string itemID, int quantity) {
        dropItemWithID(itemID, quantity, 0);
    }
    /// <summary>
    /// An ID missing from the book is ignored. The built item only carries quantity and slots into
    /// decrementItem and is never stored.
    /// </summary>
    public void dropItemWithID(string gameID, int quantity, int slots) {
        Hashtable metaData  = book.gameObjectWithID(gameID);
        if (metaData == null) {
            return;
        }
        string type     = metaData["type"] as string;
        string name     = metaData["name"] as string;
        gameID          = metaData["gameID"] as string;

        BBInventoryItem item    = new BBInventoryItem(gameID, type, name, quantity, slots);
        dropItem(item);
    }
    /// <summary>
    /// Special cases run before the carried check, so they fire even for an item not held. For
    /// example, with quantity 2, bonusID "x" and bonusValue 4, this picks up 4 of "x", leaves the
    /// item at 1 and refreshes stats.
    /// </summary>
    public void useItem(BBInventoryItem item) {
        useItemSpecialCases(item);
        if (!carryingItem(item.gameID)) {
            return;
        }
        pickupItemWithID(item.bonusID, item.bonusValue);
        item.resetQuantity((item.quantity - 1));
        refreshStats();
    }
    /// <summary>
    /// When the configured potion ID matches, one unit of the configured max-luck item is granted;
    /// a null config ID disables this.
    /// </summary>
    public void useItemSpecialCases(BBInventoryItem item) {
        // Potion of Fortune
        string potionOfFortune = BBConfigManager.instance.stringForKey("ff potion of fortune gameID");
        if (potionOfFortune != null && potionOfFortune == item.gameID) {
            string maxLuck  = BBConfigManager.instance.stringForKey("ff potion of fortune max luck gameID");
            pickupItemWithID(maxLuck, 1);
        }
    }
    /// <summary>
    /// Skipped for a recently visited section so temporary items survive a repeat of the same
    /// section. IDs are collected first and removed afterwards because a Hashtable cannot be
    /// modified while it is being enumerated.
    /// </summary>
    public void purgeTemporaryItems(int sectionID) {
        if (recentlyVisitedSection(sectionID)) {
            return;
        }
        ArrayList auxArray  = new ArrayList();
        foreach(string gameID in inventory.Keys) {
            BBInventoryItem item    = inventory[gameID] as BBInventoryItem;
            if (tempTypes.Contains(item.type)) {
                auxArray.Add(gameID);
            }
        }

        foreach (string aux in auxArray) {
            inventory.Remove(aux);
        }
    }
    // stash / unstash are for potentially temporary items in combat, healing and damage items
    public void stash() {
        ArrayList movers    = new ArrayList();
        foreach(string gameID in inventory.Keys) {
            BBInventoryItem item    = inventory[gameID] as BBInventoryItem;
            if (stashTypes.Contains(item.type)) {
                movers.Add(gameID);
            }
        }
        foreach (string gameID in movers) {
            BBInventoryItem item    = inventory[gameID] as BBInventoryItem;
            stashedInventory[gameID]    = item;
            inventory.Remove(gameID);
        }
    }
    /// <summary>
    /// Stashed entries overwrite any inventory entry with the same gameID before the stash is
    /// emptied.
    /// </summary>
    public void unstash() {
        foreach(string gameID in stashedInventory.Keys) {
            inventory[gameID]   = stashedInventory[gameID];
        }
        stashedInventory.Clear();
    }

    /// <summary>
    /// Includes bookmark entries at zero quantity, since only the type is checked.
    /// </summary>
    public ArrayList bookmarks() {
        ArrayList returnedArray = new ArrayList();
        foreach (BBInventoryItem item in inventory.Values) {
            if (item.type == "bookmark") {
                returnedArray.Add(item);
            }
        }
        return returnedArray;
    }
    public void clearBookmarks() {
        ArrayList bookmarkItems = bookmarks();
        foreach (BBInventoryItem item in bookmarkItems) {
            inventory.Remove(item.gameID);
        }
    }
    /// <summary>
    /// Equipped flags are reset on every inventory item, then set on the highest-statValue item of
    /// each equip type and on bonusItems from the last buildTypeMap. Ailment and perk items are
    /// returned but never flagged as equipped. Each call mutates the flags, including calls made
    /// through equippedItemOfType.
    /// </summary>
    public ArrayList equippedItems() {
        // not only do we have to make sure that none of these equip items are equipped
        foreach(BBInventoryItem item in inventory.Values) {
            item.equipped = false;
        }

        // mutable will take care of repeat duplicate items
        BBMutableSet set = new BBMutableSet();
        foreach (string equipType in equipTypes) {
            BBInventoryItem stat    = bestStatOfType(equipType);
            if (stat != null) {
                set.Add(stat);
            }
        }
        set.AddItemsFromArrayList(bonusItems);

        // finally go through the set and make sure everything is in the
        // equipped inventory proper
        foreach (BBInventoryItem item in set.AllItems()) {
            if (item.type == "ailment") {
            }
            else if (item.type == "perk") {
            }
            else {
                item.equipped   = true;
            }
        }

        // finally return everything back as a single list
        return set.AllItems();
    }
    public ArrayList __bonusItems() {
        return bonusItems;
    }
    /// <summary>
    /// Sets the stat item's quantity to this item's statValue and floors it at 1. For example,
    /// statValue -2 gives 1. A missing stat item is only logged.
    /// </summary>
    public void applyStatForItem(BBInventoryItem item) {
        if (item.statID != null && item.quantity > 0) {
            BBInventoryItem stat    = inventoryItem(item.statID);
            if (stat == null) {
                Debug.Log("CANNOT FIND STAT: " + item.statID);
                return;
            }
            stat.quantity   = item.statValue;

            if (stat.quantity <= 0) {
                stat.quantity   = 1;
            }
        }
    }
    /// <summary>
    /// Adds bonusValue times the giver's quantity to the bonus item; for example, bonusValue 2 on 3
    /// items adds 6. The result is floored at 0. In GA style, the type checks look at the giving
    /// item's type, and a zero result is raised to 1.
    /// </summary>
    public void applyBonusForItem(BBInventoryItem item) {
        if (item.bonusID != null && item.quantity > 0) {
            BBInventoryItem bonus   = inventoryItem(item.bonusID);
            if (bonus == null) {
                return;
            }
            bonus.quantity          += item.bonusValue * item.quantity;

            if (bonus.quantity <= 0) {
                bonus.quantity      = 0;
            }
            if (BBConfigManager.instance.boolForKey("GAStyleInventory")) {
                if (bonus.quantity == 0 && item.type == "attackStat") {
                    bonus.quantity  = 1;	// fist
                }
                if (bonus.quantity == 0 && item.type == "rangedAttackStat") {
                    bonus.quantity  = 1;	// rock
                }
                if (bonus.quantity == 0 && item.type == "defendStat") {
                    bonus.quantity  = 1;	// clothing
                }
            }
        }
    }
    /// <summary>
    /// Bonuses are cleared before the type map is rebuilt, so the lookups below see fresh lists. In
    /// GA style, the best attack, defend and ranged stat items are reset to 1 before the stat and
    /// bonus passes. Stats are set before bonuses so bonuses add on top of them. The slot clamp
    /// runs only for the GA-style best items, since they stay null otherwise; for example, armour
    /// with 2 slots raised to 5 by bonuses ends at 2.
    /// </summary>
    public void refreshStats() {
        // prep
        foreach(BBInventoryItem item in inventory.Values) {
            item.setNoBonus();
        }
        buildTypeMap();

        BBInventoryItem meleeBest   = null;
        BBInventoryItem armourBest  = null;
        BBInventoryItem rangedBest  = null;
        if (BBConfigManager.instance.boolForKey("GAStyleInventory")) {
            meleeBest   = bestStatOfType("attackStat");
            if (meleeBest != null) {
                meleeBest.quantity   = 1;	// fist
            }
            armourBest  = bestStatOfType("defendStat");
            if (armourBest != null) {
                armourBest.quantity   = 1;	// clothing
            }
            rangedBest  = bestStatOfType("rangedAttackStat");
            if (rangedBest != null) {
                rangedBest.quantity   = 1;	// rock
            }
        }

        // apply stat
        ArrayList equippedArray = equippedItems();
        foreach(BBInventoryItem item in equippedArray) {
            if (item.statValue != 0) {
                applyStatForItem(item);
            }
        }
        // apply bonuses
        foreach(BBInventoryItem item in equippedArray) {
            if (item.bonusValue != 0) {
                applyBonusForItem(item);
            }
        }
        // apply slots
            if (meleeBest != null && meleeBest.quantity > meleeBest.slots) {
                meleeBest.quantity   = meleeBest.slots;
            }
            if (armourBest != null && armourBest.quantity > armourBest.slots) {
                armourBest.quantity   = armourBest.slots;
            }
        BBNotificationServer.instance.postNotification("BBUpdateCharacterStats");
    }
    /// <summary>
    /// Finds an equipped item of the type. For "melee", "armour" and "rangedAttackStat" with
    /// nothing equipped, it returns a fresh one-quantity item named from config that is never added
    /// to inventory. Other types return null.
    /// </summary>
    public BBInventoryItem equippedItemOfType(string itemType) {
        ArrayList itemArray = equippedItems();
        foreach (BBInventoryItem item in itemArray) {
            if (item.type == itemType) {
                return item;
            }
        }

        if (itemType == "melee") {
            // pocket
            string defaultPocket    = BBConfigManager.instance.stringForKey("default no weapon");
            BBInventoryItem pocket  = new BBInventoryItem(defaultPocket, "melee", defaultPocket, 1, 0);
            return pocket;
        }
        else if (itemType == "armour") {
            // ordinary clothing
            string defaultDress     = BBConfigManager.instance.stringForKey("default no armour");
            BBInventoryItem dress   = new BBInventoryItem(defaultDress, "armour", defaultDress, 1, 0);
            return dress;
        }
        else if (itemType == "rangedAttackStat") {
            // sling shot
            string defaultRange     = BBConfigManager.instance.stringForKey("default no ranged");
            BBInventoryItem range   = new BBInventoryItem(defaultRange, "rangedAttackStat", defaultRange, 1, 0);
            return range;
        }
        return null;
    }
    /// <summary>
    /// Concatenates per-type results in the order of the given list.
    /// </summary>
    public List<BBInventoryItem> allItemsWithTypes(List<string> types) {
        List<BBInventoryItem> items     = new List<BBInventoryItem>();
        foreach (string itemType in types) {
            List<BBInventoryItem> res   = allItemsOfType(itemType);
            if (res != null && res.Count > 0) {
                items.AddRange(res);
            }
        }
        return items;
    }
    /// <summary>
    /// With a map, zero-quantity items are filtered at call time because quantities may have
    /// changed since the map was built. Entries created after the last buildTypeMap are missing
    /// until the next refresh. The fallback scan does not filter zero quantities.
    /// </summary>
    public List<BBInventoryItem> allItemsOfType(string itemType) {
        List<BBInventoryItem> items     = new List<BBInventoryItem>();
        if (typeMap.Count > 0) {
            // since the item type map is created within a 'less-than-zero-resetted-quantity' context
            // it will be recalculated if the quantiy changes
            // but we aren't expecting resets with zero or less, to get calculated before they arrive
            // BUT, and this is an important catch, some queus (e.g. fight), call this BEFORE a recaluclation event.
            // so to that end I will check for live values
            if ((ArrayList)typeMap[itemType] == null) {
                return items;
            }
            foreach(BBInventoryItem item in ((ArrayList)typeMap[itemType])) {
                if (item == null) {
                    continue;
                }
                if (item.quantity == 0) {
                    continue;
                }
                items.Add(item);
            }
            return items;
        }

        // do an inefficient run
        foreach(string gameID in inventory.Keys) {
            BBInventoryItem item    = inventory[gameID] as BBInventoryItem;
            if (item == null) {
                continue;
            }
            if (item.type == itemType) {
                items.Add(item);
            }
        }
        return items;
    }
    /// <summary>
    /// Sorts ascending by pickupOrder and takes the last. pickupOrder is set only when an entry is
    /// created, so incrementing an existing item does not make it more recent.
    /// </summary>
    public BBInventoryItem mostRecentItemOfType(string itemType) {
        // typeMap[t] doesn't respect pickup order let's sort
        List<BBInventoryItem> items     = allItemsOfType(itemType);
        if (items.Count == 0) {
            return null;
        }

        items.Sort(compareItemsByPickupOrder);
        // then get most recent
        return items[items.Count-1];
    }
    /// <summary>
    /// Orders nulls first, then by ascending pickupOrder.
    /// </summary>
    private static int compareItemsByPickupOrder(BBInventoryItem a, BBInventoryItem b) {
        if (a == null) {
            if (b == null) {
                return 0;
            }
            return -1;
        }
        if (b == null) {
            return 1;
        }
        if (a.pickupOrder > b.pickupOrder) {
            return 1;
        }
        if (a.pickupOrder == b.pickupOrder) {
            return 0;
        }
        return -1;
    }
    /// <summary>
    /// "First" means first in Hashtable enumeration order, which is not pickup order. lifeStat
    /// items are returned even at zero quantity. When the map has no list for the type, this falls
    /// through to a full scan that does not check quantity.
    /// </summary>
    public BBInventoryItem firstItemOfType(string itemType) {
        if (typeMap.Count > 0) {
            // shortcut
            if (typeMap[itemType] != null) {
                foreach(BBInventoryItem item in ((ArrayList)typeMap[itemType])) {
                    if (item == null) {
                        continue;
                    }
                    if (item.type == "lifeStat") {
                        return item;
                    }
                    if (item.quantity == 0) {
                        continue;
                    }
                    return item;
                }
            }
        }

        foreach(string gameID in inventory.Keys) {
            BBInventoryItem item    = inventory[gameID] as BBInventoryItem;
            if (item == null) {
                continue;
            }
            if (item.type == "lifeStat" && itemType == "lifeStat") {
                return item;
            }
            if (item.type == itemType) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Only items with nonzero quantity are indexed. The same pass collects bonusItems: those with
    /// a nonzero bonusValue whose type is neither an equip type nor healing or buff.
    /// </summary>
    private void buildTypeMap() {
            typeMap.Clear();
            bonusItems.Clear();
            foreach(string key in inventory.Keys) {
                BBInventoryItem item    = inventory[key] as BBInventoryItem;
                if (item == null) {
                    continue;
                }
                if (item.quantity == 0) {
                    continue;
                }

                if(!typeMap.ContainsKey(item.type)) {
                    typeMap[item.type]  = new ArrayList();
                }
                ((ArrayList) typeMap[item.type]).Add(item);

                if (item.bonusValue == 0) {
                    continue;
                }
                if (equipTypes.Contains(item.type)) {
                    continue;
                }
                if (item.type == "healing" || item.type == "buff") {
                    continue;
                }
                if (item.bonusValue != 0) {
                    bonusItems.Add(item);
                }
            }
    }
    /// <summary>
    /// Returns the nonzero-quantity item with the highest statValue; ties keep the first one
    /// enumerated. Because bestStat starts at -1, an item with statValue -1 or lower is never
    /// chosen, and a type holding only such items yields null.
    /// </summary>
    public BBInventoryItem bestStatOfType(string itemType) {
        int bestStat            = -1;
        BBInventoryItem bestMan = null;
        if (typeMap.Count > 0) {
            ArrayList items     = (ArrayList)typeMap[itemType];
            if (items == null) {
                return bestMan;
            }
            foreach(BBInventoryItem item in items) {
                if (item == null) {
                    continue;
                }
                if (item.quantity == 0) {
                    continue;
                }
                if (bestStat < item.statValue) {
                    bestStat    = item.statValue;
                    bestMan     = item;
                }
            }
            return bestMan;
        }

        foreach(string gameID in inventory.Keys) {
            BBInventoryItem item    = inventory[gameID] as BBInventoryItem;
            if (item == null) {
                continue;
            }
            if (item.quantity == 0) {
                continue;
            }
            if (item.type == itemType && bestStat < item.statValue) {
                bestStat    = item.statValue;
                bestMan     = item;
            }
        }
        return bestMan;
    }
    /// <summary>
    /// For example, section 12 gives "_sv12", which doubles as the gameID and name of the visit
    /// item.
    /// </summary>
    public string visitedSectionKey(int sectionID) {
        return "_sv" + sectionID;
    }
    public bool visitedSection(int sectionID) {
        return carryingItem(visitedSectionKey(sectionID));
    }
    /// <summary>
    /// Section 1 is special-cased because currentSectionID starts at 1, so a new character would
    /// otherwise treat section 1 as already visited and skip its commands. Section 1 instead counts
    /// as recent only when the most recent "section" item is its own visit item.
    /// </summary>
    public bool recentlyVisitedSection(int sectionID) {
        if (sectionID == 1) {
            BBInventoryItem item    = mostRecentItemOfType("section");
            if (item == null) {
                return false;
            }
            if (item.name == visitedSectionKey(sectionID)) {
                return true;
            }
            return false;
        }

        if (currentSectionID == sectionID) {
            return true;
        }
        return false;
    }
    // helpers
    public void setName(string newName) {
        BBInventoryItem nameItem    = new BBInventoryItem("playerName", "playerName", newName, 1, 0);
        pickupItem(nameItem);
    }
    /// <summary>
    /// Falls back to the configured default name when no playerName item exists.
    /// </summary>
    public string name() {
        BBInventoryItem item    = mostRecentItemOfType("playerName");
        if (item == null) {
            return BBConfigManager.instance.stringForKey("default name");
        }
        return item.name;
    }
    /// <summary>
    /// Each visit goes through pickupItem, so a repeat visit increments the existing visit item's
    /// quantity instead of adding an entry.
    /// </summary>
    public void visitSection(int sectionID) {
        string key  = visitedSectionKey(sectionID);
        BBInventoryItem item    = new BBInventoryItem(key, "section", key, 1, 0);
        pickupItem(item);
    }
    /// <summary>
    /// Returns the entry even at zero quantity, unlike carryingItem.
    /// </summary>
    public BBInventoryItem inventoryItem(string gameID) {
        if (gameID == null) {
            return null;
        }
        return (inventory[gameID] as BBInventoryItem);
    }
    public bool carryingItem(string gameID) {
        BBInventoryItem item    = inventoryItem(gameID);
        if (item == null) {
            return false;
        }
        if (item.quantity <= 0) {
            return false;
        }
        return true;
    }

    public int inventoryItemQuantity(string gameID) {
        BBInventoryItem item    = inventoryItem(gameID);
        if (item == null) {
            return 0;
        }
        return item.quantity;
    }
    /// <summary>
    /// Starts from the stored item's preBonusQuantity plus the new quantity and accumulates slots.
    /// The total is capped by slots when positive, then by the quantity of the "max_" item when
    /// that is positive. For example, 3 + 4 with 5 slots gives 5, and a max item holding 4 brings
    /// it to 4.
    /// </summary>
    public void incrementItem(BBInventoryItem newItem) {
        BBInventoryItem item    = inventory[newItem.gameID] as BBInventoryItem;
        int newQuantity         = item.preBonusQuantity + newItem.quantity;

        item.slots              += newItem.slots;

        if (item.slots > 0 && newQuantity > item.slots) {
            newQuantity = item.slots;
        }

        string startingMaximumGameID    = maxItemGameIDforGameID(newItem.gameID);
        int startingMaximum             = inventoryItemQuantity(startingMaximumGameID);
        if (startingMaximum > 0 && newQuantity > startingMaximum) {
            newQuantity                 = startingMaximum;
        }
        item.resetQuantity(newQuantity);
    }
    /// <summary>
    /// Pairs an item with its cap item, for example "stamina" with "max_stamina".
    /// </summary>
    public string maxItemGameIDforGameID(string gameID) {
        // _gameID is of the form - max_1234
        string _maxID   = "max_" + gameID;
        return _maxID;
    }

    /// <summary>
    /// Subtracts from preBonusQuantity and removes the dropped slots. The result is capped by
    /// positive slots and floored at 0, so the entry stays in inventory at zero quantity.
    /// </summary>
    public void decrementItem(BBInventoryItem newItem) {
        BBInventoryItem item    = inventory[newItem.gameID] as BBInventoryItem;
        int newQuantity         = item.preBonusQuantity - newItem.quantity;
        item.slots              -= newItem.slots;
        if (item.slots > 0 && newQuantity > item.slots) {
            newQuantity = item.slots;
        }

        if (newQuantity < 0) {
            newQuantity = 0;
        }

        item.resetQuantity(newQuantity);
    }
    /// <summary>
    /// Logs one line per item, marking equipped ones and showing pickupOrder.
    /// </summary>
    public void dumpInventory() {
        string eqLabel  = string.Empty;
        foreach(string gameID in inventory.Keys) {
            BBInventoryItem item    = inventory[gameID] as BBInventoryItem;
            if (item == null) {
                continue;
            }
            if (item.equipped) {
                eqLabel = "(EQUIPPED)";
            }
            else {
                eqLabel = string.Empty;
            }
            Debug.Log("-->" + item.inventoryDescription() + eqLabel + " (" + item.pickupOrder + ")");
        }
    }
    /// <summary>
    /// Linear search returning the zero-based position, or -1 when the list is null or lacks the
    /// item.
    /// </summary>
    public int indexOfItem(string item, string[] itemList) {
        int index   = 0;
        if (itemList == null) {
            return -1;
        }

        foreach(string someItem in itemList) {
            if (someItem == item) {
                return index;
            }
            index++;
        }

        return -1;
    }
    /// <summary>
    /// Scores each held "damage" item as dice*6 + base; for example, dice 2 and base 3 score 15.
    /// Strict greater-than keeps the first of equal scores. The two config arrays are parallel, so
    /// an item listed at index i needs at least one unit of the ammo at index i, or it is skipped.
    /// </summary>
    public BBInventoryItem bestDamage() {
        string[] waitingOnAmmoNeeds = BBConfigManager.instance.stringArrayForKey("damageIDsThatRequireAmmo");
        string[] ammoNeeds          = BBConfigManager.instance.stringArrayForKey("damageAmmo");

        int bestDamage      = -1;
        BBInventoryItem bestItem    = null;
        foreach(string gameID in inventory.Keys) {
            BBInventoryItem item    = inventory[gameID] as BBInventoryItem;
            if (item == null) {
                continue;
            }
            if (item.quantity == 0) {
                continue;
            }
            if (item.type == "damage") {

                int damage  = item.diceValue * 6 + item.baseValue;
                if (damage > bestDamage) {

                    int index   = indexOfItem(item.gameID, waitingOnAmmoNeeds);
                    if (index >= 0) {
                        string ammoID   = ammoNeeds[index];
                        if (inventoryItemQuantity(ammoID) < 1) {
                            continue;
                        }
                    }

                    bestItem    = item;
                    bestDamage  = damage;
                }
            }
        }
        return bestItem;
    }
    public void handleCommand(string raw) {
        BBGameEngineCommand.handleCommand(raw);
    }
    /// <summary>
    /// True with the unlimited-bookmarks item or a positive unused bookmark count stored in
    /// PlayerPrefs.
    /// </summary>
    public bool hasBookmarks() {
        if (inventoryItemQuantity("canHaveUnlimitedBookmarks") > 0) {
            return true;
        }
        if (PlayerPrefs.GetInt("BBUnusedBookmarkCount", 0) > 0) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Counts distinct section visit entries rather than total visits, since repeat visits only
    /// raise an entry's quantity.
    /// </summary>
    public int stepNumber() {
        int count   = 0;
        foreach(BBInventoryItem item in inventory.Values) {
            if (item.type == "section") {
                count++;
            }
        }
        return count;
    }

}
