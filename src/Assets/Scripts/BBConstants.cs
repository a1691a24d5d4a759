/*
 * Collects the string keys and fixed values shared across the engine, so the same spelling is used
 * wherever records, item types, files and stored flags are read or written. Because these are
 * const fields, each value is copied into the code that uses it at compile time. Several names
 * share one string, so a comparison on the string alone cannot tell those names apart.
 * BBDICE_COLOR is the only member that is not a string.
 */
using UnityEngine;

public class BBConstants {
	/// <summary>
	/// Holds "savegames", which differs from BBFILENAME_SAVEGAMES ("savegameNames").
	/// </summary>
	public const string BBSAVEGAMES_PREFIX = "savegames";
	
	public const string BBACHIEVEMENTS_ALLITEMS					= "allItems";
	public const string BBACHIEVEMENTS_ALLITEMS_WITHCOUNTS		= "allItemsWithCounts";
	
	public const string BBFILENAME_BOOKMARKS = "bookmarks";
	public const string BBFILENAME_SAVEGAMES = "savegameNames";
	
	public const string BB_AUTOSAVE_BOOKMARK_NAME_ENGINE2 = "BBAutosaveBookmarkNameKey";

	/// <summary>
	/// BBGAMLKEY_ constants are field names for records read as key/value tables; checkFilter in
	/// BBConfigManager, for example, reads the same "value" field that BBGAMLKEY_VALUE names.
	/// </summary>
	public const string BBGAMLKEY_GAMEID					= "gameID";
	/// <summary>
	/// Same string as BBGAMLKEY_GAMEID, so either name reaches the same field.
	/// </summary>
	public const string BBGAMLKEY_GAME_ID					= "gameID";
	public const string BBGAMLKEY_GAMECENTERID				= "gameCenterID";
	public const string BBGAMLKEY_TYPE						= "type";
	public const string BBGAMLKEY_VALUE						= "value";
	public const string BBGAMLKEY_NAME						= "name";
	public const string BBGAMLKEY_BONUS_ID					= "bonusID";
	public const string BBGAMLKEY_MIN_STAT_ID				= "minStatID";
	public const string BBGAMLKEY_MIN_STAT_VALUE			= "minStatValue";
	public const string BBGAMLKEY_STAT_ID					= "statID";
	public const string BBGAMLKEY_BONUS_VALUE				= "bonusValue";
	public const string BBGAMLKEY_STAT_VALUE				= "statValue";
	public const string BBGAMLKEY_DAMAGE_VALUE				= "damageValue";
	public const string BBGAMLKEY_ATTACK_VALUE				= "attackValue";
	public const string BBGAMLKEY_DEFEND_VALUE				= "defendValue";
	public const string BBGAMLKEY_LIFE_VALUE				= "lifeValue";
	public const string BBGAMLKEY_FILE						= "file";
	public const string BBGAMLKEY_THUMBNAIL					= "thumbnail";
	/// <summary>
	/// Shares "required" with BBGAMLKEY_REQUIRED further down; both reach the same field.
	/// </summary>
	public const string BBGAMLKEY_REQUIRED_ITEMS			= "required";
	public const string BBGAMLKEY_TWEET						= "tweet";
	public const string BBGAMLKEY_VERSION					= "version";
	public const string BBGAMLKEY_ENEMYID					= "enemyID";
	public const string BBGAMLKEY_PROXIES					= "proxies";
	public const string BBGAMLKEY_COMMENT					= "comment";
	public const string BBGAMLKEY_PRE_LINK_TEXT 			= "pre";
	public const string BBGAMLKEY_LINK_TEXT 				= "link";
	public const string BBGAMLKEY_LINK_CONDITIONS 			= "conditions";
	public const string BBGAMLKEY_DIFFICULTY_LINK			= "difficultyCheck";
	public const string BBGAMLKEY_SECTION_ID				= "sectionID";
	public const string BBGAMLKEY_ITEM_ID					= "itemID";
	public const string BBGAMLKEY_SECTION					= "section";	
	public const string BBGAMLKEY_PICKUP					= "pickup";
	public const string BBGAMLKEY_DROP						= "drop";
	public const string BBGAMLKEY_STASH						= "stash";
	public const string BBGAMLKEY_MODROLL_LINK				= "modRoll";
	public const string BBGAMLKEY_PLUS						= "plus";
	public const string BBGAMLKEY_MINUS 					= "minus";
	public const string BBGAMLKEY_MOD_ID					= "modID";
	public const string BBGAMLKEY_MULTIPLIER				= "multiplier";
	public const string BBGAMLKEY_UNSTASH					= "unstash";
	public const string BBGAMLKEY_QUANTITY					= "qty";
	public const string BBGAMLKEY_SLOTS						= "slots";
	public const string BBGAMLKEY_DICE_COUNT				= "dice";
	public const string BBGAMLKEY_BASE_VALUE				= "base";
	public const string BBGAMLKEY_COMBAT_ROUNDS				= "rounds";
	public const string BBGAMLKEY_COMBAT_NO_PLAYER			= "noPlayer";
	public const string BBGAMLKEY_COMBAT_ATTACK_ID			= "attackID";
	public const string BBGAMLKEY_REQUIRED_ID				= "requiredID";
	public const string BBGAMLKEY_REQUIRED_QUANTITY			= "requiredQty";
	public const string BBGAMLKEY_PURCHASED_ID				= "purchasedID";
	public const string BBGAMLKEY_PURCHASED_QUANTITY		= "purchasedQty";
	public const string BBGAMLKEY_TRADE_DESCRIPTION			= "description";
	public const string BBGAMLKEY_TRADE_MAX					= "maxAllowed";
	public const string BBGAMLKEY_PARABREAK					= "parabreak";
	public const string BBGAMLKEY_INDENT					= "indent";
	public const string BBGAMLKEY_LINEBREAK					= "linebreak";
	public const string BBGAMLKEY_CLEARLINE					= "clearline";
	public const string BBGAMLKEY_DISPLAYID					= "displayID";
	public const string BBGAMLKEY_FILTER					= "filter";	
	public const string BBGAMLKEY_CONFIG					= "config";	
	public const string BBGAMLKEY_CONFIG_KEY				= "configKey";	
	public const string BBGAMLKEY_CONFIG_VALUE				= "configValue";	
	public const string BBGAMLKEY_ZOMBIE_COMBAT_LINK		= "zombat";
	public const string BBGAMLKEY_FFCOMBAT_LINK				= "ffcombat";
	public const string BBGAMLKEY_ITEM_LINK					= "itemLink";
	public const string BBGAMLKEY_RIDDLE_LINK				= "riddle";
	public const string BBGAMLKEY_LINK_CLASS				= "linkClass";
	public const string BBGAMLKEY_INPUT_LINK				= "inputLink";
	public const string BBGAMLKEY_RIDDLE_QUESTION			= "riddleQuestion";
	public const string BBGAMLKEY_RIDDLE_ANSWERS			= "riddleAnswers";
	public const string BBGAMLKEY_RIDDLE_MAX_GUESSES		= "maxGuesses";
	/// <summary>
	/// Unlike the other keys, these riddle hint keys contain spaces, '#' and capitals, so the
	/// record text must match them character for character.
	/// </summary>
	public const string BBGAMLKEY_RIDDLE_HINTS				= "Hint Count";
	public const string BBGAMLKEY_RIDDLE_HINT1				= "Hint";
	public const string BBGAMLKEY_RIDDLE_HINT1_COUNT		= "HintGuess#";
	public const string BBGAMLKEY_RIDDLE_HINT2				= "Hint2";
	public const string BBGAMLKEY_RIDDLE_HINT2_COUNT		= "Hint2Guess#";
	public const string BBGAMLKEY_IMAGE						= "image";
	public const string BBGAMLKEY_FONT						= "font";
	public const string BBGAMLKEY_ALIGN						= "align";
	public const string BBGAMLKEY_CENTER					= "center";
	public const string BBGAMLKEY_JUSTIFY					= "justify";
	public const string BBGAMLKEY_LEFT						= "left";
	public const string BBGAMLKEY_TEXT						= "text";
	public const string BBGAMLKEY_ACHIEVEMENT_ID			= "achievementID";
	public const string BBGAMLKEY_FORCEBREAK				= "forcePagebreak";
	public const string BBGAMLKEY_PAGEBREAK					= "pagebreak";
	/// <summary>
	/// Same string as BBGAMLKEY_REQUIRED_ITEMS.
	/// </summary>
	public const string BBGAMLKEY_REQUIRED					= "required";
	public const string BBGAMLKEY_PROHIBITED				= "prohibited";
	public const string BBGAMLKEY_TURNTO					= "turnto";
	public const string BBGAMLKEY_ROLL_LINK					= "roll";
	public const string BBGAMLKEY_STATROLL_LINK				= "statRoll";
	public const string BBGAMLKEY_SKILL_LINK				= "skill";
	public const string BBGAMLKEY_LUCK_LINK					= "luck";
	public const string BBGAMLKEY_COMBAT_LINK				= "combat";
	public const string BBGAMLKEY_TRADE_LINK				= "trade";
	
	// BBITEM TYPES
	public const string BBITEM_TYPE_NAME					= "playerName";
	/// <summary>
	/// Item type strings. Several repeat BBGAMLKEY_ strings ("roll", "combat" and "section" appear
	/// in both groups), so code comparing a bare string cannot tell which constant it came from.
	/// </summary>
	public const string BBITEM_TYPE_ATTACK					= "attackStat";
	public const string BBITEM_TYPE_DEFEND					= "defendStat";
	public const string BBITEM_TYPE_LIFE					= "lifeStat";
	public const string BBITEM_TYPE_TALENT					= "talentStat";
	public const string BBITEM_TYPE_SHIELD					= "shield";
	public const string BBITEM_TYPE_MISC					= "misc";
	public const string BBITEM_TYPE_HIDDEN					= "hidden";
	public const string BBITEM_TYPE_KNOWLEDGE				= "knowledge";
	public const string BBITEM_TYPE_STAT					= "stat";				
	
	public const string BBITEM_TYPE_MELEE 					= "melee";
	public const string BBITEM_TYPE_RANGED  				= "ranged";
	public const string BBITEM_TYPE_ARMOUR  				= "armour";
	public const string BBITEM_TYPE_HELMET					= "helmet";
	public const string BBITEM_TYPE_GLOVES  				= "gloves";
	public const string BBITEM_TYPE_BOOTS  					= "boots";
	/// <summary>
	/// The stored string is "legArmour", not "legs".
	/// </summary>
	public const string BBITEM_TYPE_LEGS  					= "legArmour";
	public const string BBITEM_TYPE_RING  					= "ring";
	public const string BBITEM_TYPE_TRINKET					= "trinket";
	public const string BBITEM_TYPE_PROXY					= "proxy";
	public const string BBITEM_TYPE_RANGED_ATTACK			= "rangedAttackStat";
	
	public const string BBITEM_TYPE_AWARD 					= "award";
	public const string BBITEM_TYPE_ROLL 					= "roll";
	public const string BBITEM_TYPE_EXTRA 					= "extra";
	public const string BBITEM_TYPE_SECTION					= "section";
	public const string BBITEM_TYPE_SKILLCHECK				= "skillcheck";
	public const string BBITEM_TYPE_COMBAT					= "combat";
	public const string BBITEM_TYPE_HEALING					= "healing";
	public const string BBITEM_TYPE_AILMENT					= "ailment";
	public const string BBITEM_TYPE_PERK					= "perk";
	/// <summary>
	/// The constant name says CASH but the stored string is "currency".
	/// </summary>
	public const string BBITEM_TYPE_CASH					= "currency";
	public const string BBITEM_TYPE_ENEMY					= "enemy";
	public const string BBITEM_TYPE_BOOKMARK				= "bookmark";
	public const string BBITEM_TYPE_ACHIEVEMENT				= "achievement";
	public const string BBITEM_TYPE_IMAGE_ACHIEVEMENT		= "imageAchievement";
	public const string BBITEM_TYPE_PLACED_BOOKMARK			= "placedBookmark";
	public const string BBITEM_TYPE_BUFF					= "buff";
	public const string BBITEM_TYPE_DEBUFF					= "debuff";			
	
	// special items
	
	public const string BBGAML_ITEM_ID_CHARACTER_CREATED	= "CharacterFullyCreated";
	/// <summary>
	/// Item IDs are compared as exact text, so their mixed casing matters wherever they are
	/// matched.
	/// </summary>
	public const string BBGAML_ITEM_ID_CHARACTER_DEAD		= "BBCharacterIsDead";
	
	
	/// <summary>
	/// Three difficulty item IDs, one per level name.
	/// </summary>
	public const string BBGAML_ITEM_ID_DIFFICULTY_NOVICE	= "DifficultyLevelNovice";
	public const string BBGAML_ITEM_ID_DIFFICULTY_BOOKWORM	= "DifficultyLevelBookworm";
	public const string BBGAML_ITEM_ID_DIFFICULTY_CLASSIC	= "DifficultyLevelClassic";

	/// <summary>
	/// Members take the default values 0 through 4 in declaration order, so reordering them changes
	/// the integer each name maps to.
	/// </summary>
	public enum BBDICE_COLOR
	{
		BBDICE_COLOR_ORANGE,
		BBDICE_COLOR_GREEN,
		BBDICE_COLOR_BLUE,
		BBDICE_COLOR_RED,
		BBDICE_COLOR_BLACK
	}
	
	/// <summary>
	/// Key strings whose names tie them to skill-check and combat outcomes.
	/// </summary>
	public const string BBROLL_SKILL_STATUS_KEY             = "didPassSkillCheck";
	public const string BBROLL_COMBAT_STATUS_KEY            = "didWinCombat";

}
