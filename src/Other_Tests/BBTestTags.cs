/*
 * Loads the book named by bookPrefix and unrolls every section with unknown-tag reporting turned
 * on.
 */
using UnityEngine;

public class BBTestTags : MonoBehaviour
{
	public	string	bookPrefix = "BotZ_10";
	
    void Start()
    {
		BBBook book = new BBBook(bookPrefix);
		
		foreach(string key in book.sectionMap.Keys) {
			// A key that is not an integer makes int.Parse throw, which ends the loop.
			int sectionID = int.Parse(key);
			BBSection section = book.sectionWithID(sectionID);
			section.reportUnknownTags = true;
			section.unrollContent(section.contentChunks);
		}
	}
}
