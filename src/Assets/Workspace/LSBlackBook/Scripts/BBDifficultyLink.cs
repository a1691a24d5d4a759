/*
 * Roll link that reads statID from its record, keeping "fitness" when absent, and reports itself
 * as a SKILL link.
 */
using System.Collections;

using UnityEngine;

public class BBDifficultyLink : BBRollLink {
	
	public string statID = "fitness";
	
	public BBDifficultyLink (Hashtable aRecord) : base(aRecord) {
		
		if (record["statID"] != null) {
			statID = record["statID"] as string;
		}
	}

	public override BBLinkType activeLinkType () {
		return BBLinkType.SKILL;
	}
}
