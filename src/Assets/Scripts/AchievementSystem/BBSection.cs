/*
 * Turns a story section's parsed content chunks into display state. Each chunk is a Hashtable with
 * a "type" and usually a "value". unrollContent sends each chunk to one of three lists: tokenList
 * holds words, link objects and layout records in reading order; metaList holds records with game
 * effects; exits holds plain turnto links that are not under an active filter. The constructor
 * picks the display ID and then unrolls the chunks. reparseContent can rebuild everything later,
 * and applyConfigs pushes the section's config records into the temporary config. handleName and
 * handleText share playerNameLastLoop so that punctuation after the player's name is glued onto
 * the name.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class BBSection {
	public int displayID;
	public int sectionID;
	/// <summary>
	/// Maps a section ID, as a string, to a display ID string; it is also passed to turnto links
	/// when random display IDs are on.
	/// </summary>
	private Hashtable sectionMap;
	public bool hasFight = false;
	public bool hasRoll = false;
	public bool hasImage = false;
	public bool hasSkillCheck = false;
	public bool hasStatRoll = false;
	public bool hasTrade = false;
	public bool hasSpecial = false;
	/// <summary>
	/// Holds the last link added through handleRoll; in this class it is only read by
	/// dumpRollingLink.
	/// </summary>
	private BBStoryLink rollingLink = null;
	public ArrayList contentChunks = new ArrayList();
	public ArrayList tokenList = new ArrayList();
	public ArrayList metaList = new ArrayList();
	public ArrayList exits = new ArrayList();
	public bool randomizeSections = true;
	public string mapPosition = String.Empty;
	/// <summary>
	/// Set after a playerName record so that handleText can glue leading punctuation of the next
	/// word onto the name.
	/// </summary>
	private bool playerNameLastLoop;
	public bool reportUnknownTags = false;
	public bool hasTweet;
	public string tweetContent = String.Empty;
	/// <summary>
	/// Holds the result of the most recent filter record; while it is true, turnto links still go
	/// into tokenList but are kept out of exits.
	/// </summary>
	private bool filterIsActive;
	/// <summary>
	/// Config key/value pairs collected from "config" records; applyConfigs installs them.
	/// </summary>
	private Hashtable newConfigs = new Hashtable();
	private bool hasConfigs;
	
	public BBSection(int anID, ArrayList chunks, Hashtable aMap) {
		this.sectionMap = aMap;
		this.sectionID = anID;
		// The field's default of true is overwritten here, so random display IDs come only from
		// the config flag.
		this.randomizeSections = false;
		if(BBConfigManager.instance.boolForKey("use random display IDs"))
			this.randomizeSections = true;
		if(this.randomizeSections && this.sectionMap != null) {
			// Keys are the section ID as a string, so section 12 looks up "12"; with no entry the
			// display ID stays 12, otherwise the mapped string is parsed as an int.
			string key = String.Empty + this.sectionID;
			string mappedString = sectionMap[key] as string;
			if(mappedString == null)
				this.displayID = this.sectionID;
			else
				this.displayID = Int32.Parse(mappedString);
		}
		else
			this.displayID = this.sectionID;
		this.reparseContent(chunks);
	}

	public void dumpRollingLink() {
		Debug.Log("rolling link" + this.rollingLink);
	}
	
	public void reparseContent(ArrayList newChunks) {
		// Null or empty input keeps the current chunks, so the call only re-unrolls the existing
		// content.
		if(newChunks != null && newChunks.Count > 0) {
			this.contentChunks.Clear();
			this.contentChunks.AddRange(newChunks);
		}
		this.unrollContent(this.contentChunks);
	}
	
	public void unrollContent(ArrayList contentArray) {
		// Every derived list and config field is cleared first, so unrolling the same chunks again
		// gives the same result.
		this.tokenList.Clear();
		this.metaList.Clear();
		this.exits.Clear();
		this.hasConfigs = false;
		this.filterIsActive = false;
		this.newConfigs.Clear();
		
		// Parabreaks that come before any real content become indent records; the first other
		// record turns this off.
		bool shouldFilterPara = true;
		bool checkForInsertPagebreak = true;
		bool shouldInsertPagebreak = BBConfigManager.instance.boolForKey("insertPagebreakBeforeFirstLink");
		// Ensures at most one pagebreak token: later pagebreak records are dropped, and no break
		// is inserted automatically after one exists.
		bool didInsertPageBreak = false;
		// Each element is cast to Hashtable, so any other element type throws.
		foreach (Hashtable record in contentArray) {
			// Filter
			if(record["type"].Equals("filter")) {
				// Filter records go into both lists, and checkFilter decides whether the turnto
				// links that follow count as exits.
				this.metaList.Add(record);
				this.tokenList.Add(record);
				filterIsActive = BBConfigManager.checkFilter(record);
			}
			else if(record["type"].Equals("comment"))
				continue;
			else if(record["type"].Equals("mapPosition"))
				this.metaList.Add(record);
			else if(record["type"].Equals("displayID"))
				this.displayID = BBSystemHelper.intFromHashObject(record["value"]);
			//	Text
			else if(record["type"].Equals("pagebreak")) {
				if(!didInsertPageBreak)
					this.tokenList.Add(record);
				didInsertPageBreak = true;
			}
			else if(record["type"].Equals("parabreak")) {
				if(!shouldFilterPara)
					this.tokenList.Add(record);
				else {
					Hashtable indentRecord = new Hashtable();
					indentRecord["type"] = "indent";
					this.tokenList.Add(indentRecord);
				}
			}
			else {
				shouldFilterPara = false;
				
				if(record["type"].Equals("text")) {
					this.handleText(record["value"] as string);
					// Text that does not follow a player name must not glue onto the previous
					// token, so the flag is cleared after any text.
					playerNameLastLoop = false;
					continue;
				}
				
				playerNameLastLoop = false;
				// Entrance records become back links unless the BBShowBackButtons pref is 0; a
				// value of 5 gives the link text "<--- Back To 5" pointing at section 5, followed
				// by a line clear.
				if(record["type"].Equals("entrance") && PlayerPrefs.GetInt("BBShowBackButtons", 1) == 1) {
					Hashtable sectionRecord = new Hashtable();
					sectionRecord["link"] = "<--- Back To " + record["value"];
					sectionRecord["sectionID"] = record["value"];
					this.handleTurnto(sectionRecord);
					Hashtable clearRecord = new Hashtable();
					clearRecord["type"] = "clearline";
					this.tokenList.Add(clearRecord);
					continue;
				}
				
				if(record["type"].Equals("turnto")) {
					// Before the first turnto, when the config asks for it, a pagebreak is put in
					// front of the most recent parabreak so the text splits there.
					if(checkForInsertPagebreak && shouldInsertPagebreak && !didInsertPageBreak) {
						this.insertPageBreakAtLastParabreak();
						didInsertPageBreak = true;
					}
					this.handleTurnto(record["value"] as Hashtable);
				}
				else if(record["type"].Equals("roll")) {
					this.hasRoll = true;
					// Each roll-like type wraps its value in its own link class and tags the link
					// with the action name that will be run for it.
					this.handleRoll(new BBRollLink(record["value"] as Hashtable), "startRoll");
				}
				else if(record["type"].Equals("luck")) {
					this.hasRoll = true;
					this.handleRoll(new BBLuckRollLink(record["value"] as Hashtable), "startLuckRoll");
				}
				else if(record["type"].Equals("config")) {
					// When several config records share a key, the last one wins.
					this.newConfigs[record["configKey"]] = record["configValue"];
					this.hasConfigs = true;
				}
				else if(record["type"].Equals("statRoll")) {
					this.hasStatRoll = true;
					this.handleRoll(new BBStatRollLink(record["value"] as Hashtable), "startStatRoll");
				}
				else if(record["type"].Equals("modRoll")) {
					this.hasStatRoll = true;
					this.handleRoll(new BBModRollLink(record["value"] as Hashtable), "startModRoll");
				}
				else if(record["type"].Equals("itemLink")) {
					this.hasSpecial = true;
					this.handleRoll(new BBItemLink(record["value"] as Hashtable), "startItemLink");
				}
				else if(record["type"].Equals("riddle")) {
					// Riddles go through handleSpecial, which may also build a custom link class
					// named in the record.
					this.handleSpecial(record);
				}
				
				else if(record["type"].Equals("inputLink")) {
					this.hasSpecial = true;
					this.handleRoll(new BBInputLink(record["value"] as Hashtable), "startInputLink");
				}
				else if(record["type"].Equals("combat")) {
					this.hasFight = true;
					this.handleRoll(new BBCombatLink(record["value"] as Hashtable), "startCombatRoll");
				}
				else if(record["type"].Equals("ffcombat")) {
					this.hasFight = true;
					this.handleRoll(new BBCombatLink(record["value"] as Hashtable), "startFFCombatRoll");
				}
				else if(record["type"].Equals("zombat")) {
					this.hasFight = true;
					this.handleRoll(new BBCombatLink(record["value"] as Hashtable), "startZombieCombatRoll");
				}
				else if(record["type"].Equals("skill")) {
					this.hasSkillCheck = true;
					this.handleRoll(new BBSkillLink(record["value"] as Hashtable), "startSkillRoll");
				}
				else if(record["type"].Equals("difficultyCheck")) {
					this.handleRoll(new BBDifficultyLink(record["value"] as Hashtable), "startDifficultyCheck");
				}
				else if(record["type"].Equals("tweet")) {
					this.hasTweet = true;
					// Only the last tweet record's text is kept.
					this.tweetContent = record["value"] as string;
				}
				else if(record["type"].Equals("trade")) {
					this.hasTrade = true;
					this.handleRoll(new BBTradeLink(record["value"] as Hashtable), "startTrade");
				}
				else if(record["type"].Equals("image")) {
					this.handleImage(record);
				}
				else if(record["type"].Equals("drop") || record["type"].Equals("pickup")) {
					// Inventory, stat, stash and engine-command records have no display form, so
					// they go only to metaList.
					this.metaList.Add(record);
				}
				else if(record["type"].Equals("minus") || record["type"].Equals("plus")) {
					this.metaList.Add(record);
				}
				else if(record["type"].Equals("stash") || record["type"].Equals("unstash")) {
					this.metaList.Add(record);
				}
				else if(record["type"].Equals("gameEngineCommand")) {
					this.metaList.Add(record);
				}
				else if(record["type"].Equals("playerName")) {
					// The player's name is split into word tokens like ordinary text, and the flag
					// lets following punctuation attach to it.
					string name = BBGameController.instance.character.name();
					this.handleName(name);
					playerNameLastLoop = true;
				}
				else if(record["type"].Equals("version")) {
					// Emits a version and resolution line as plain text, with a line clear between
					// the two parts.
					this.handleText("base: " + BBConfigManager.instance.intForKey("GAMLBaseVersion") + " cloud: " + PlayerPrefs.GetString("BBCloudDownloadVersion", "none"));
					Hashtable clearRecord = new Hashtable();
					clearRecord["type"] = "clearline";
					this.tokenList.Add(clearRecord);
					this.handleText("rez: " + Screen.width + "," + Screen.height + " set: " + BBOrientationController.instance.currentRezSet["x"] + "," + BBOrientationController.instance.currentRezSet["y"]);
				}
				else {
					// Reporting only logs types that are not in the known layout list; every
					// unmatched record is still added to tokenList below.
					if(this.reportUnknownTags) {
						string unknownTag = record["type"] as string;
						if(unknownTag == "parabreak" || unknownTag == "pagebreak" || unknownTag == "indent" || unknownTag == "font" || unknownTag == "align" || unknownTag == "section" || unknownTag == "clearline")
							this.tokenList.Add(record);
						else
							Debug.Log("unknown tag: " + unknownTag + " section:" + this.sectionID);
					}
					this.tokenList.Add(record);
				}
			}
		}
	}

	public void applyConfigs() {
		// Resetting first removes configs left over from a previous section, so only this
		// section's entries apply.
		BBConfigManager.instance.resetTempConfig();
		if(this.hasConfigs) {
			BBConfigManager.instance.addTempConfigEntries(this.newConfigs);
		}
	}

	/// <summary>
	/// Splits the name on spaces and drops empty pieces. The first word is glued onto the previous
	/// string token if that token ends in ' or ", so tokens ending in \" followed by the name "Ann
	/// Lee" become \"Ann and Lee.
	/// </summary>
	public void handleName(string rawText) {
		string[] words = rawText.Split(new char[] {' '});
		bool isFirstWord = true;
		foreach(string word in words) {
			if(word.Length < 1)
				continue;
			
			if(isFirstWord && this.tokenList.Count > 0 && this.tokenList[this.tokenList.Count-1].GetType() == typeof(string)) {
				string lastString = this.tokenList[this.tokenList.Count-1] as string;
				string lastChar = lastString.Substring(lastString.Length-1, 1);
				if(lastChar == "'") {
					if(this.appendToLastWord(word))
						continue;
				}
				if(lastChar == "\"") {
					if(this.appendToLastWord(word))
						continue;
				}
			}
			isFirstWord = false;
			this.tokenList.Add(word);
		}
	}

	/// <summary>
	/// Splits on single spaces and skips the empty pieces that double spaces produce. Right after a
	/// player name, a first word starting with , ' . ? ! or " is appended to the previous token, so
	/// "Ann" followed by ", come" gives "Ann," and "come".
	/// </summary>
	public void handleText(string rawText) {
		string[] words = rawText.Split(new char[] {' '});
		foreach(string word in words) {
			if(word.Length < 1)
				continue;
			
			if(playerNameLastLoop) {
				playerNameLastLoop = false;
				string firstChar = word.Substring(0, 1);
				if(firstChar == ",") {
					if(this.appendToLastWord(word))
						continue;
				}
				if(firstChar == "'") {
					if(this.appendToLastWord(word))
						continue;
				}
				if(firstChar == ".") {
					if(this.appendToLastWord(word))
						continue;
				}
				if(firstChar == "?") {
					if(this.appendToLastWord(word))
						continue;
				}
				if(firstChar == "!") {
					if(this.appendToLastWord(word))
						continue;
				}
				if(firstChar == "\"") {
					if(this.appendToLastWord(word))
						continue;
				}
			}
			
			this.tokenList.Add(word);
		}
	}
	
	/// <summary>
	/// Needs a non-empty tokenList. Returns false when the last token is a link or record rather
	/// than a string, and the caller then adds the suffix as its own token.
	/// </summary>
	public bool appendToLastWord(string suffix) {
		if(this.tokenList[this.tokenList.Count-1].GetType() != typeof(string))
			return false;
		
		string lastString = this.tokenList[this.tokenList.Count-1] as string;
		this.tokenList.RemoveAt(this.tokenList.Count-1);
		lastString += suffix;
		this.tokenList.Add(lastString);
		return true;
	}
	
	// Image
	public void handleImage(Hashtable @record) {
		hasImage = true;
		this.tokenList.Add(@record);
	}

	
	// Section
	public void handleTurnto(Hashtable @record) {
		// An empty delegateAction marks a plain navigation link; with random IDs the link shows
		// the mapped section number.
		BBStoryLink link = new BBStoryLink(@record);
		if(this.randomizeSections)
			link.setDisplaySectionWithMap(this.sectionMap);
		link.delegateAction = String.Empty;
		this.handleLink(link);
		if(this.filterIsActive)
			return;
		this.exits.Add(link);
	}
	
	/// <summary>
	/// A "linkClass" entry names a type that is created by reflection with the value Hashtable as
	/// its only constructor argument, so the name must resolve through Type.GetType. A record with
	/// neither linkClass nor the riddle type only sets hasSpecial.
	/// </summary>
	public void handleSpecial(Hashtable @record) {
		this.hasSpecial = true;
		Hashtable value = @record["value"] as Hashtable;
		if(value.ContainsKey("linkClass")) {
			string classString = value["linkClass"] as string;
			Type linkType = Type.GetType(classString);
			BBStoryLink link = Activator.CreateInstance(linkType, new object[] { value }) as BBStoryLink;
			handleRoll(link, "startSpecialLink");
			return;
		}
		
		if(@record["type"].Equals("riddle")) {
			handleRoll(new BBRiddleLink(value), "startRiddleLink");
			return;
		}
	}
	
	// Roll
	public void handleRoll(BBStoryLink link, string action) {
		// The action name is stored on the link before it is added to tokenList, and the link is
		// remembered as rollingLink.
		link.delegateAction = action;
		this.handleLink(link);
		rollingLink = link;
	}
	
	public Hashtable fontRecord(string style) {
		Hashtable record = new Hashtable();
		record["type"] = "font";
		record["value"] = style;
		return record;
	}
	
	public void handleLink(BBStoryLink link) {
		this.tokenList.Add(link);
	}

	/// <summary>
	/// Scans backwards, skipping strings and links, and inserts the pagebreak just before the last
	/// parabreak record. If there is no parabreak, nothing is inserted; leading parabreaks do not
	/// count because they were turned into indent records.
	/// </summary>
	public void insertPageBreakAtLastParabreak() {
		for(int index = this.tokenList.Count-1; index >= 0; index--) {
			if(this.tokenList[index].GetType() != typeof(Hashtable))
				continue;
			Hashtable record = this.tokenList[index] as Hashtable;
			if(record["type"] != null && record["type"].Equals("parabreak")) {
				Hashtable pageRecord = new Hashtable();
				pageRecord["type"] = "pagebreak";
				this.tokenList.Insert(index, pageRecord);
				break;
			}
		}
	}

	
	// TOKEN CREATION
	public Hashtable clearlineTag() {
		// Builds a clearline layout token with no value.
		Hashtable clearRecord = new Hashtable();
		clearRecord["type"] = "clearline";
		return clearRecord;
	}
	
	public Hashtable filterTag(string filter) {
		// Builds a filter record in the shape that unrollContent reads.
		Hashtable filterRecord = new Hashtable();
		filterRecord["type"] = "filter";
		filterRecord["value"] = filter;
		return filterRecord;
	}
}
