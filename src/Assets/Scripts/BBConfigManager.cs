/*
 * Holds layered game settings as key/value tables and hands out typed values from them. The first
 * access to the singleton finds the scene's component, loads the root JSON config plus every file
 * it lists, and keeps the object alive across scene loads. Each getter records the key in
 * usedConfigs, then reads tempConfig if it has the key and the base configuration otherwise.
 * bookConfig is never read directly: its entries reach the getters as copies in tempConfig, and
 * resetTempConfig copies them back after clearing. Most writers post a BBConfigDidUpdate
 * notification when the notification server exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class BBConfigManager : MonoBehaviour {
	/// <summary>
	/// Only consulted on Android by platformConfigKey, where AMAZON selects the "amazon" key
	/// suffix.
	/// </summary>
	public BBMarketplace market = BBMarketplace.DEFAULT;
	
	/// <summary>
	/// Base layer filled from JSON files; loadRootConfig replaces the whole table rather than
	/// merging into it.
	/// </summary>
	public Hashtable configuration = new Hashtable();
	/// <summary>
	/// Override layer: any key present here wins over configuration in every typed getter.
	/// </summary>
	public Hashtable tempConfig = new Hashtable();
	/// <summary>
	/// Entries kept across temp resets; they reach the getters only through the copies placed in
	/// tempConfig.
	/// </summary>
	public Hashtable bookConfig = new Hashtable();
	/// <summary>
	/// Maps each key ever requested through a getter to itself, for writeUsedConfigsToDisk; the key
	/// is recorded even when no value exists for it.
	/// </summary>
	public Hashtable usedConfigs = new Hashtable();
	public bool canUseBackButton = false;
	public bool allowCloudDownload = false;
	public bool cheatsOn = false;
	public Vector2 inlineImageNativeSize;
	public string externalFileCode = "00";
	
	private static BBConfigManager sharedInstance = null;
	/// <summary>
	/// Guards loadRootConfig so the root file and its listed files are parsed once per instance.
	/// </summary>
	private bool didLoadRoot = false;
	
	
	// singleton
	public static BBConfigManager instance {
		get {
			// A null result is not cached, so later calls search the scene again until a component
			// exists.
			if (sharedInstance == null)
			{
				sharedInstance = FindObjectOfType(typeof (BBConfigManager)) as BBConfigManager;
				if (sharedInstance == null)
				{
					Debug.Log("Could not locate a BBConfigManager object. You have to have exactly one BBConfigManager in the scene.");
					return null;
				}
            	
				// Loading happens before the reference is returned, so the first caller already
				// sees the root configuration.
				sharedInstance.loadRootConfig();
				DontDestroyOnLoad(sharedInstance.gameObject);
			}
			return sharedInstance;
		}
	}
	
	/// <summary>
	/// A crossPromoReviewURL value overrides the platform key; on Android with GOOGLEPLAY, for
	/// example, the fallback key is reviewLink_android. With neither set, nothing is opened.
	/// </summary>
	public static void openReviewLink()
	{
		string platformKey = BBConfigManager.platformConfigKey();
		string configString = BBConfigManager.instance.stringForKey("reviewLink_" + platformKey);
		if (BBConfigManager.instance.stringForKey("crossPromoReviewURL") != null)
		{
			configString = BBConfigManager.instance.stringForKey("crossPromoReviewURL");
		}
              
		if (configString != null)
		{
			Application.OpenURL(configString);
		}
	}
	
	
	/// <summary>
	/// Same precedence as openReviewLink: crossPromoURL wins over moreGamebooksLink_ plus the
	/// platform suffix.
	/// </summary>
	public static void openMoreBooksLink()
	{
		string platformKey = BBConfigManager.platformConfigKey();
		string configString = BBConfigManager.instance.stringForKey("moreGamebooksLink_" + platformKey);
		if (BBConfigManager.instance.stringForKey("crossPromoURL") != null)
		{
			configString = BBConfigManager.instance.stringForKey("crossPromoURL");
		}
              
		if (configString != null)
		{
			Application.OpenURL(configString);
		}
	}	

	/// <summary>
	/// Android yields "amazon" only for the AMAZON market and "android" otherwise; every other
	/// platform, the editor included, yields "ios".
	/// </summary>
	public static string platformConfigKey()
	{
		if (Application.platform == RuntimePlatform.Android)
    	{
			if (BBConfigManager.instance.market == BBMarketplace.AMAZON)
			{
				return "amazon";
			}
			if (BBConfigManager.instance.market == BBMarketplace.GOOGLEPLAY)
			{
				return "android";
			}
			return "android";
    	}
    	if (Application.platform == RuntimePlatform.IPhonePlayer) 
    	{
        	return "ios";
    	}
    	return "ios";
	}

	
	// Use this for initialization
	public void Start () 
	{
		// init valid player preferences
		
		if (!PlayerPrefs.HasKey("BBSkipIntro"))
		{
			// Each default is written only when the preference is absent, so a stored choice
			// survives restarts.
			PlayerPrefs.SetInt("BBSkipIntro",0);
		}
		if (!PlayerPrefs.HasKey("BBRandomizeSectionNumbersKey"))
		{
			PlayerPrefs.SetInt("BBRandomizeSectionNumbersKey",1);
		}
		if (!PlayerPrefs.HasKey("BBSoundEffectsOn"))
		{
			PlayerPrefs.SetInt("BBSoundEffectsOn",1);
		}
		if (!PlayerPrefs.HasKey("BBMusicOn"))
		{
			PlayerPrefs.SetInt("BBMusicOn",1);
		}
		if (!PlayerPrefs.HasKey("BBQuickdiceOn"))
		{
			PlayerPrefs.SetInt("BBQuickdiceOn",0);
		}
		if (!PlayerPrefs.HasKey("BBCheatModeOn"))
		{
			PlayerPrefs.SetInt("BBCheatModeOn",0);
		}
		if (!PlayerPrefs.HasKey("BBShowBackButtons"))
		{
			PlayerPrefs.SetInt("BBShowBackButtons",1);
		}
		
		
		// Unlike the defaults above, this preference is overwritten on every Start from
		// forceRandomSectionsOff, so the default written earlier never lasts. Reading instance
		// here also triggers the root config load if it has not happened yet.
		if (BBConfigManager.instance.boolForKey("forceRandomSectionsOff"))
		{
			PlayerPrefs.SetInt("BBRandomizeSectionNumbersKey",0);
		}
		else
		{
			PlayerPrefs.SetInt("BBRandomizeSectionNumbersKey",1);
		}
		
		if (!PlayerPrefs.HasKey("BBSkinMode"))
		{
			PlayerPrefs.SetInt("BBSkinMode", 0);
		}
			
		Dictionary<string,string> resources = new Dictionary<string,string>();
		resources.Add("BBCheatModeOn", "" + PlayerPrefs.GetInt("BBCheatModeOn"));
		resources.Add("BBSkipIntro", "" + PlayerPrefs.GetInt("BBSkipIntro"));
		resources.Add("BBSoundEffectsOn", "" + PlayerPrefs.GetInt("BBSoundEffectsOn"));
		resources.Add("BBMusicOn", "" + PlayerPrefs.GetInt("BBMusicOn"));
		resources.Add("BBQuickdiceOn", "" + PlayerPrefs.GetInt("BBQuickdiceOn"));
	}
	
	/// <summary>
	/// Stores the code under the same preference key that BBControllerCreator seeds, then notifies
	/// listeners so they can reread settings.
	/// </summary>
	public void changeLanguage(string languageKey)
	{
		Debug.Log("change language: " + languageKey);
		PlayerPrefs.SetString("au.com.privivel.language",languageKey);
		BBNotificationServer.instance.postNotification( "BBConfigDidUpdate" );
	}
	
	public void resetBookConfig()
	{
		bool hadSomeConfig = false;
		// The update is posted only when something was actually removed, so clearing an empty
		// table is silent.
		if (this.bookConfig.Count > 0) hadSomeConfig = true;
		
		bookConfig.Clear();
		if (hadSomeConfig && BBNotificationServer.instance != null) 
		{
			BBNotificationServer.instance.postNotification( "BBConfigDidUpdate" );
		}
	}
	
	public void resetTempConfig()
	{
		bool hadSomeConfig = false;
		if (this.tempConfig.Count > 0) hadSomeConfig = true;
		tempConfig.Clear();
		// Either branch ends in a notification when the server exists. The first posts directly
		// when temp had entries and there are no book entries. The second goes through
		// addTempConfigEntries, which also restores bookConfig into tempConfig, so book entries
		// outlive a temp reset.
		if (hadSomeConfig && bookConfig.Count == 0 && BBNotificationServer.instance != null) 
		{
			BBNotificationServer.instance.postNotification( "BBConfigDidUpdate" );
		}
		else
		{
			addTempConfigEntries(bookConfig);
		}
			
	}
	
	public void writeUsedConfigsToDisk()
	{
		// Serialises the usedConfigs table as JSON to configsThatWereUsed.txt in the documents
		// directory.
		string saveFile = BBSystemHelper.documentsDirectory() + "configsThatWereUsed.txt";
		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(usedConfigs), saveFile);
	}
	
	/// <summary>
	/// Writes straight into the base layer, replacing same-named keys; a tempConfig entry with the
	/// same key still takes precedence on reads.
	/// </summary>
	public void addGameConfigEntries(Hashtable newEntries)
	{
		// transient list until next config wipe
		foreach (string key in newEntries.Keys) 
		{
			configuration[key] = newEntries[key];
		}
		if (BBNotificationServer.instance != null) 
		{
			BBNotificationServer.instance.postNotification( "BBConfigDidUpdate" );
		}
	}
	
	/// <summary>
	/// Writing to tempConfig as well makes the value readable at once, since the getters never look
	/// in bookConfig.
	/// </summary>
	public void addBookConfigEntry(string key, string configValue)
	{
		// book configs are permanent and are only wiped when a new book with the same name is started.
		this.bookConfig[key] = configValue;
		
		// I need to read this value right now, so add it as a temp config.
		this.tempConfig[key] = configValue;
		
		if (BBNotificationServer.instance != null) 
		{
			BBNotificationServer.instance.postNotification( "BBConfigDidUpdate" );
		}
	}
	
	public void addBookConfigEntries(Hashtable newEntries)
	{
		// book configs are permanent and are only wiped when a new book with the same name is started.
		foreach (string key in newEntries.Keys) 
		{
			// Each key goes to both tables, for the same reason as in addBookConfigEntry.
			this.bookConfig[key] = newEntries[key];
			
			// I need to read the config that triggers this right now, so sneak it in as a temp config.
			this.tempConfig[key] = newEntries[key];
		}
		if (BBNotificationServer.instance != null) 
		{
			BBNotificationServer.instance.postNotification( "BBConfigDidUpdate" );
		}
	}
	
	
	
	public void addTempConfigEntries(Hashtable newEntries)
	{
		// Temp configs only last for next page load.
		foreach (string key in newEntries.Keys) 
		{
			this.tempConfig[key] = newEntries[key];
		}
		if (BBNotificationServer.instance != null) 
		{
			BBNotificationServer.instance.postNotification( "BBConfigDidUpdate" );
		}
	}
	
	/// <summary>
	/// Checks only the base layer; a key that exists just in tempConfig reports false here.
	/// </summary>
	public bool containsKey(string key)
	{
		if (configuration.Contains(key))
		{
			return true;
		}
		return false;	
	}
	
	
	public string[] stringArrayForKey(string key)
	{
		usedConfigs[key] = key;		// record that this was used
		Hashtable targetHash = configuration;
		if (tempConfig.Contains(key)) 
		{ 
			targetHash = tempConfig;
		}
		if (targetHash == null) return null;
		if (!targetHash.Contains(key)) return null;
		string  nextValue = targetHash[key] as string;
		// Splits on commas without trimming, so "a, b" gives "a" and " b".
		return nextValue.Split(new char[] {","[0]});
	}
	
	public ArrayList arrayListForKey(string key)
	{
		usedConfigs[key] = key;		// record that this was used
		Hashtable targetHash = configuration;
		if (tempConfig.Contains(key)) 
		{ 
			targetHash = tempConfig;
		}
		if (targetHash == null) return null;
		if (!targetHash.Contains(key)) return null;
		// Returns null when the stored value is not an ArrayList, for example a plain string.
		return targetHash[key] as ArrayList;
	}
	
	
	public string stringForKey(string key)
	{
		usedConfigs[key] = key;		// record that this was used
		Hashtable targetHash = configuration;
		if (tempConfig.Contains(key)) 
		{ 
			targetHash = tempConfig;
		}
		if (targetHash == null) return null;
		if (!targetHash.Contains(key)) return null;
		// A value stored as something other than a string, such as a number, comes back as null.
		return targetHash[key] as string;
	}	
	
	public string atlasKeyForKey(string key)
	{
		usedConfigs[key] = key;		// record that this was used
		string  nextValue = stringForKey(key);
		if (nextValue == null) return nextValue;
		// Cuts at the last dot: "icons/sword.png" gives "icons/sword" and "a.b.c" gives "a.b"; a
		// value with no dot comes back unchanged.
		int index = nextValue.LastIndexOf('.');
		if (index < 0) 
		{
			return nextValue;
		}
		return nextValue.Substring(0,index);
	}
	
	public int intForKey(string key)
	{
		usedConfigs[key] = key;		// record that this was used
		Hashtable targetHash = configuration;
		if (tempConfig.Contains(key)) 
		{ 
			targetHash = tempConfig;
		}
		if (targetHash == null) return 0;
		// A missing key returns 0, which callers cannot tell apart from a stored 0.
		if (!targetHash.Contains(key)) return 0;
		// A stored Double is truncated toward zero, so 2.9 gives 2 and -2.9 gives -2; anything
		// else is parsed as an invariant-culture integer string.
		if (targetHash[key].GetType() == typeof(System.Double))
		{
			double nextValue = (double)targetHash[key];
			return (int)nextValue;
		}
		return int.Parse(targetHash[key] as string, CultureInfo.InvariantCulture);
	}
	
	public float floatForKey(string key)
	{
		usedConfigs[key] = key;		// record that this was used
		Hashtable targetHash = configuration;
		if (tempConfig.Contains(key)) 
		{ 
			targetHash = tempConfig;
		}
		if (targetHash == null) return 0f;
		if (!targetHash.Contains(key)) return 0f;
		if (targetHash[key].GetType() == typeof(System.Double))
		{
			double nextValue = (double)targetHash[key];
			return (float)nextValue;
		}
		// Invariant culture keeps "1.5" meaning one and a half whatever the device locale.
		return float.Parse(targetHash[key] as string, CultureInfo.InvariantCulture);	
	}
	
	public Vector3 vector3ForKey(string key)
	{
		usedConfigs[key] = key;		// record that this was used
		Hashtable targetHash = configuration;
		if (tempConfig.Contains(key)) 
		{ 
			targetHash = tempConfig;
		}
		if (targetHash == null) return Vector3.zero;
		Vector3 v = Vector3.zero;
		// The Hashtable indexer gives null for a missing key, so an absent entry falls through to
		// the zero vector. A present value needs three comma-separated numbers, for example
		// "1,2.5,0" gives (1, 2.5, 0).
		string  nextValue = targetHash[key] as string;
		if ( nextValue == null) return Vector3.zero;	
		string[] items = nextValue.Split(new char[] {","[0]});
		v.x = float.Parse(items[0], CultureInfo.InvariantCulture);
		v.y = float.Parse(items[1], CultureInfo.InvariantCulture);
		v.z = float.Parse(items[2], CultureInfo.InvariantCulture);
		return v;
	}
	
	public Vector3 vector2ForKey(string key)
	{
		usedConfigs[key] = key;		// record that this was used
		Hashtable targetHash = configuration;
		if (tempConfig.Contains(key)) 
		{ 
			targetHash = tempConfig;
		}
		if (targetHash == null) return Vector3.zero;
		Vector2 v = Vector2.zero;
		string  nextValue = targetHash[key] as string;
		if ( nextValue == null) return Vector3.zero;
		
		// remove lbracket, rbracket
		char[] charsToTrim = {'{', '}'};
		// Accepts an optional surrounding brace pair, for example "{3,4}" gives x 3 and y 4; the
		// Vector2 is returned widened to a Vector3 with z 0.
		nextValue = nextValue.Trim(charsToTrim);
		
		string[] items = nextValue.Split(new char[] {","[0]});
		v.x = float.Parse(items[0], CultureInfo.InvariantCulture);
		v.y = float.Parse(items[1], CultureInfo.InvariantCulture);
		return v;
	}
	
	/// <summary>
	/// Same parsing as vector2ForKey for strings that do not come from configuration; only braces
	/// at the ends are trimmed.
	/// </summary>
	public static Vector2 vector2FromString(string raw)
	{
		// remove lbracket, rbracket
		char[] charsToTrim = {'{', '}'};
		string processed = raw.Trim(charsToTrim);
		
		string[] items = processed.Split(new char[] {","[0]});
		return new Vector2(float.Parse(items[0], CultureInfo.InvariantCulture),float.Parse(items[1], CultureInfo.InvariantCulture));
	}
	
	public Color colorForKey(string key)
	{
		usedConfigs[key] = key;		// record that this was used
		Hashtable targetHash = configuration;
		if (tempConfig.Contains(key)) 
		{ 
			targetHash = tempConfig;
		}
		// Starting from white means a missing key yields opaque white.
		Color c = Color.white;
		if (targetHash == null) return c;

		string  nextValue = targetHash[key] as string;
		if ( nextValue == null) return c;	
		string[] items = nextValue.Split(new char[] {","[0]});
		// A channel above 1 is treated as 0-255 and divided by 255; otherwise it is taken as 0-1.
		// "255,128,0" gives r 1, g about 0.502 and b 0. A component of exactly 1 stays 1.0, and
		// each channel is judged on its own.
		if (float.Parse(items[0], CultureInfo.InvariantCulture) > 1f)
		{
			c.r = float.Parse(items[0], CultureInfo.InvariantCulture)/255f;
		}
		else
		{
			c.r = float.Parse(items[0], CultureInfo.InvariantCulture);
		}
			
		if (float.Parse(items[1], CultureInfo.InvariantCulture) > 1f)
		{
			c.g = float.Parse(items[1], CultureInfo.InvariantCulture)/255f;
		}
		else
		{
			c.g = float.Parse(items[1], CultureInfo.InvariantCulture);
		}
		if (float.Parse(items[2], CultureInfo.InvariantCulture) > 1f)
		{
			c.b = float.Parse(items[2], CultureInfo.InvariantCulture)/255f;
		}
		else
		{
			c.b = float.Parse(items[2], CultureInfo.InvariantCulture);
		}
		
		// Alpha is optional and defaults to fully opaque.
		if (items.Length > 3)
		{
			if (float.Parse(items[3], CultureInfo.InvariantCulture) > 1f)
			{
				c.a = float.Parse(items[3], CultureInfo.InvariantCulture)/255f;
			}
			else
			{
				c.a = float.Parse(items[3], CultureInfo.InvariantCulture);
			}
			
		}
		else
		{
			c.a = 1f;
		}
		
		return c;
	}
	
	public bool boolForKey(string key)
	{
		usedConfigs[key] = key;		// record that this was used
		Hashtable targetHash = configuration;
		if (tempConfig.Contains(key)) 
		{ 
			targetHash = tempConfig;
		}
		if (targetHash == null) return false;
		
		string  nextValue = targetHash[key] as string;
		// Only the exact string "YES" counts as true; "yes", "true" or a missing key all give
		// false.
		if (nextValue == "YES") return true;
		return false;
		
	}
	
	/// <summary>
	/// Prints the override layers first with TEMP and BOOK prefixes, then the base layer
	/// unprefixed.
	/// </summary>
	public void dumpConfig()
	{
		foreach (string key in tempConfig.Keys) 
		{
			print ("TEMP:" + key + " -> " + tempConfig[key]);
		}
		foreach (string key in bookConfig.Keys) 
		{
			print ("BOOK:" + key + " -> " + bookConfig[key]);
		}
		foreach (string key in configuration.Keys) 
		{
			print (key + " -> " + configuration[key]);
		}
		
	}
	
	/// <summary>
	/// Merges the decoded table into the base layer, with new keys replacing existing ones.
	/// </summary>
	public void loadConfig(TextAsset configFile)
	{
		Hashtable nextConfig = (Hashtable)BBJSONParser.JsonDecode(configFile.text);
		foreach (string key in nextConfig.Keys) 
		{
			configuration[key] = nextConfig[key];
		}
	}
	
	public void loadRootConfig()
	{
		if (this.didLoadRoot) return;
		
		this.didLoadRoot = true;
		// Replaces rather than merges. Each name in unityConfigFiles is then loaded in list order,
		// so a later file overrides keys from earlier ones and from the root.
		this.configuration = (Hashtable)BBJSONParser.JsonDecode((Resources.Load("Config/UnityConfig") as TextAsset).text);

		ArrayList nextConfigs =  this.configuration["unityConfigFiles"] as ArrayList;
		
		foreach (string configName in nextConfigs) 
		{
			this.loadConfigWithName(configName);
		}
	}
	
	public void loadConfigWithName(string configName)
	{
		TextAsset configFile = Resources.Load("Config/" + configName) as TextAsset;
		// Setting the asset name to the config name makes the parse-failure log name the file.
		configFile.name = configName;
		
		this.loadConfigFromTextAsset(configFile);
	}
	
	public void loadConfigFromTextAsset(TextAsset config)
	{
		Hashtable nextConfig = (Hashtable)BBJSONParser.JsonDecode(config.text);
		// An unparsable file is logged and skipped, leaving the current configuration untouched.
		if (nextConfig == null) 
		{
			Debug.Log("CANNOT PARSE JSON CONFIG " + config.name);
			return;
		}
		
		foreach (string key in nextConfig.Keys) 
		{
			configuration[key] = nextConfig[key];
		}
	}
	
	/// <summary>
	/// Compares the filter string in record["value"], written as itemID, itemID:minimum or
	/// !itemID[:minimum], with the character's inventory, and returns false for "none". Without
	/// "!", the result is true when the player holds fewer than the minimum: "key:2" gives true
	/// with 1 key and false with 3. With "!" the test flips, so "!key" gives true once at least one
	/// key is held.
	/// </summary>
	public static bool checkFilter(Hashtable record)
	{
		string configString = record["value"] as string;
		if (configString == "none") return false;
		
		bool invert = false;
		if (configString.StartsWith("!"))
		{
			invert = true;
			// Replace removes every "!" in the string, not only the leading one.
			configString = configString.Replace("!",string.Empty);	
		}
		
		string[] pieces = configString.Split(new char[] {":"[0]});
		int minQty = 1;
		if (pieces.Length > 1)
		{
			// The minimum defaults to 1 without a colon; int.Parse here uses the current culture.
			minQty = int.Parse(pieces[1]);
		}
		int actualQty = BBGameController.instance.character.inventoryItemQuantity(pieces[0]);
		
		if (invert == true)
		{
			if (actualQty < minQty)
			{
				return false;
			}
			return true;	
		}
		else
		{
			if (actualQty >= minQty)
			{
				return false;
			}
			return true;			
		}

		
		
	}
	
}
