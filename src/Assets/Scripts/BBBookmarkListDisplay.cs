/*
 * Builds a vertical list with one bookmark row per saved-game name, as children of this object,
 * and places a note label one extra step below the rows. Start registers for a late-load callback,
 * and lateLoad rebuilds the list 0.2 seconds later. updateDisplay destroys the previous rows
 * first, so it can be called again.
 */
using UnityEngine;
using System.Collections;

public class BBBookmarkListDisplay : MonoBehaviour {
	
	public float spacing = 65.0f;
	
	private Vector3 placement;
	public GameObject bookmarkPrefab;
	public BBUILabelContent note;
	private ArrayList bookmarks = new ArrayList();
	
	public void Start ()
	{
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad ()
	{
		// it needs to be delayed just barely, to make sure layout has loaded.
		Invoke("updateDisplay", 0.2f);
	}
	
	public void updateDisplay()
	{
		foreach (GameObject go in bookmarks) {
			Destroy(go);
		}
		bookmarks.Clear();
		placement = Vector3.zero;
		
		ArrayList names = BBGameController.instance.saveGameController.saveGameNames();
		// With no bookmarks the note shows the empty message. Without the unlimited item it
		// appends the remaining count from PlayerPrefs, which defaults to 0. With the item, the
		// note is left as it is.
		if (!BBGameController.instance.character.hasBookmarks())
		{
			note.setLabelContentKey("bookmarks empty");
		}
		else if (BBGameController.instance.character.inventoryItemQuantity("canHaveUnlimitedBookmarks") == 0)
		{
			note.setLabelContentKey("bookmarks note");
			string remainingMessage = BBConfigManager.instance.stringForKey("bookmarks remaining").Replace("<insert>", ""+PlayerPrefs.GetInt("BBUnusedBookmarkCount", 0));
			note.appendContent("\n" + remainingMessage);
		}
			
		foreach (string name in names) {
			GameObject newnote = NGUITools.AddChild(gameObject, bookmarkPrefab);
			BBBookmarkItemDisplay newbookmark = newnote.GetComponent<BBBookmarkItemDisplay>();
			
			newbookmark.setBookmark(name);

			newnote.transform.parent = transform;
			newnote.transform.localPosition = placement;
			newnote.transform.localScale = Vector3.one;
			bookmarks.Add(newnote);
			
			placement.y -= spacing;
		}

		// With spacing 65 and three saves, the rows sit at y 0, -65 and -130, and this extra step
		// puts the note at -260.
		placement.y -= spacing;
		
		note.transform.localPosition = placement;
	}
}
