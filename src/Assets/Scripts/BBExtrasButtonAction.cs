/*
 * Opens the extras menu as a four-button popup whose buttons call methods on this object by name.
 * Rules and lore open as non-game books through a temporary loader object, and gallery and
 * achievements load their scenes in the background.
 */
using UnityEngine;

public class BBExtrasButtonAction : MonoBehaviour {
	/// <summary>
	/// Called by message, not by an NGUI click event, so the caller must send "didPressButton" to
	/// this object.
	/// </summary>
	void didPressButton()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("main menu extras"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 4;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("main menu rules"));
		// Each action string must match a method name below; renaming a method breaks its button
		// without any compile error.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "loadRules", gameObject);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("main menu gallery"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "loadGallery", gameObject);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(2, BBConfigManager.instance.stringForKey("main menu achievements"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(2, "loadAchieves", gameObject);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(3, BBConfigManager.instance.stringForKey("main menu lore"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(3, "loadLore", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	void loadRules() { loadNonGameBook("rules"); }
	void loadLore() { loadNonGameBook("lore"); }
	void loadGallery() { loadLevel("Gallery"); }
	void loadAchieves() { loadLevel("Achievements"); }

	// the book the config key names, opened the way the book cover's rules button opens it
	void loadNonGameBook(string bookKey)
	{
		// A new game object is created on each call and is not destroyed here.
		GameObject loader = new GameObject("NonGameBookLoader");
		loader.AddComponent<BBLoadNonGameBookAction>().bookKey = bookKey;
		// The book key is assigned before doTouchUp is sent, so the action reads the right key
		// when it runs.
		loader.SendMessage("doTouchUp");
	}

	void loadLevel(string level)
	{
		// No null check is done here, unlike the other scene-loading actions.
		BBSceneLoadController loader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		loader.loadLevelInBackground(level);
	}
}
