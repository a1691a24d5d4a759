/*
 * Supplies one image button per story link and keeps the buttons in step with the character's
 * state. buttonForStorylink returns the button already mapped to a link, or takes a parked or new
 * one. It then wires it to the link and delegate, disables its collider for blocked links, and
 * sizes and skins it. refreshLinks repeats the state, collider and sprite steps for every mapped
 * button. clearLinks parks every button for reuse and empties the maps. Sprite names come from
 * config entries read in Start, cut at the first dot.
 */
using UnityEngine;
using System.Collections;

public class BBLayoutLinkManager : MonoBehaviour {
	/// <summary>
	/// Maps each story link to its button, so asking again for the same link returns the existing
	/// button.
	/// </summary>
	private Hashtable links = new Hashtable();
	/// <summary>
	/// Buttons parked by clearLinks, handed out oldest first by nextAvailableButton.
	/// </summary>
	private ArrayList unusedButtons = new ArrayList();
	/// <summary>
	/// Records links in the order their buttons were handed out. Here it is only appended to and
	/// cleared.
	/// </summary>
	private ArrayList linksInOrder = new ArrayList();
	public BBGameController gameController;
	public GameObject arrowButtonPrefab;
	public BBMasterLayout linkDelegate;

	private string arrowOnKey;
	private string arrowOffKey;
	private string blockOnKey;
	private string blockOffKey;
	private string skillOnKey;
	private string skillOffKey;
	private string combatOnKey;
	private string combatOffKey;
	private string tradeOnKey;
	private string tradeOffKey;
	private string rollOnKey;
	private string rollOffKey;
	
	private float minFontSize;
	private float maxFontSize;
	private float minButtonScale;
	private float maxButtonScale;
	
	public float linkScaleFactor = 1f;

	
	public void Start() {
		gameController = BBGameController.instance;
		
		arrowOnKey = keyWithConfig("BBLINK_BUTTON_IMAGE_ARROW");
		arrowOffKey = keyWithConfig("BBLINK_BUTTON_IMAGE_ARROW_OFF");
		
		blockOnKey = keyWithConfig("BBLINK_BUTTON_IMAGE_BLOCK");
		blockOffKey = keyWithConfig("BBLINK_BUTTON_IMAGE_BLOCK_OFF");
		
		skillOnKey = keyWithConfig("BBLINK_BUTTON_IMAGE_SKILL");
		skillOffKey = keyWithConfig("BBLINK_BUTTON_IMAGE_SKILL_OFF");
		

		combatOnKey = keyWithConfig("BBLINK_BUTTON_IMAGE_FIGHT");
		combatOffKey = keyWithConfig("BBLINK_BUTTON_IMAGE_FIGHT_OFF");
		
		tradeOnKey = keyWithConfig("BBLINK_BUTTON_IMAGE_TRADE");
		tradeOffKey = keyWithConfig("BBLINK_BUTTON_IMAGE_TRADE_OFF");
		
		rollOnKey = keyWithConfig("BBLINK_BUTTON_IMAGE_ROLL");
		rollOffKey = keyWithConfig("BBLINK_BUTTON_IMAGE_ROLL_OFF");
		
	}
	
	public void preloadLinkSections() {
		foreach (object next in links.Keys) {
			BBLayoutImage linkImage = links[next] as BBLayoutImage;
			linkImage.gameObject.SendMessage("preloadSection",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void notifyLinks() {
	}
	
	public void refreshLinks() {
		foreach (object next in links.Keys) {
			BBLayoutImage linkImage = links[next] as BBLayoutImage;
			refreshLink(linkImage);
		}
	}
	
	public void clearLinks() {
		foreach (object next in links.Keys) {
			BBLayoutImage linkImage = links[next] as BBLayoutImage;
			// Parking moves a button 10000 units down and renames it instead of destroying it.
			// MarkAsChanged is broadcast to its children after the move.
			linkImage.gameObject.transform.position = Vector3.down * 10000;
			linkImage.gameObject.name = "parkedLink";
			linkImage.gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
			unusedButtons.Add(linkImage);
		}

		
		links.Clear();
		linksInOrder.Clear();	
	}
	
	private BBLayoutImage nextAvailableButton() {
		if (unusedButtons.Count > 0) {
			BBLayoutImage nextImage = unusedButtons[0] as BBLayoutImage;
			unusedButtons.RemoveAt(0);
			return nextImage;
		}
		
		GameObject obj = (GameObject)GameObject.Instantiate(arrowButtonPrefab);
		BBLayoutImage inlineImage = obj.GetComponent<BBLayoutImage>();
		return inlineImage;
	}

	public float scaleForButton() {
		// The config values are read once, with a zero minFontSize marking them as not yet loaded.
		if (minFontSize == 0) {
			minFontSize = BBConfigManager.instance.floatForKey("minFontSize");
			maxFontSize = BBConfigManager.instance.floatForKey("maxFontSize");
			minButtonScale = BBConfigManager.instance.floatForKey("minButtonScale");
			maxButtonScale = BBConfigManager.instance.floatForKey("maxButtonScale");
		}
		
		// Maps font size linearly onto button scale, and the font size defaults to 10 when unset.
		// For example, fonts 8 to 16 and scales 0.4 to 0.8 give 0.6 for font 12, before
		// linkScaleFactor. Mathf.Lerp clamps, so fonts outside the range get the end scales.
		float currentFontSize = PlayerPrefs.GetFloat("BBFontSize",10);
		float fontRange = maxFontSize - minFontSize;
		float normalizedFontSize = currentFontSize - minFontSize;

		return Mathf.Lerp(minButtonScale,maxButtonScale,normalizedFontSize/fontRange) * linkScaleFactor;
	}
	
	public BBLayoutImage buttonForStorylink(BBStoryLink link) {
		// State is updated before the cache check, but a cached button returns early with its old
		// sprite and collider until refreshLink runs.
		link.updateStateForCharacter(gameController.character);
		
		if (links[link] != null) {
			return links[link] as BBLayoutImage;
		}
		
		BBLayoutImage button = nextAvailableButton();
		
		links[link] = button;
		linksInOrder.Add(link);
		BBStoryLinkAction buttonItem = button.gameObject.GetComponent<BBStoryLinkAction>();
		buttonItem.linkDelegate = linkDelegate;
		buttonItem.storyLink = link;
		
		
		// Blocked links get a disabled collider so they can't be clicked. The Autoplay_ names
		// record which state the button is in.
		if (link.isBlock()) {
			buttonItem.gameObject.name = "Autoplay_blockedLink";
			button.gameObject.collider.enabled = false;
		}
		else {
			buttonItem.gameObject.name = "Autoplay_activeLink";
			button.gameObject.collider.enabled = true;
		}
		// imageScale has to be set before adjustSprite, because adjustSprite multiplies the
		// pixel-perfect size by it.
		button.imageScale = scaleForButton();
		button.adjustSprite(offKeyForLink(link),onKeyForLink(link));
		return button;
	}
	
	public void refreshLink(BBLayoutImage linkImage) {
		BBStoryLinkAction buttonItem = linkImage.gameObject.GetComponent<BBStoryLinkAction>();
		buttonItem.storyLink.updateStateForCharacter(gameController.character);
		if (buttonItem.storyLink.isBlock()) {
			buttonItem.gameObject.name = "Autoplay_blockedLink";
			linkImage.gameObject.collider.enabled = false;
		}
		else {
			buttonItem.gameObject.name = "Autoplay_activeLink";
			linkImage.gameObject.collider.enabled = true;
		}
		
		linkImage.imageScale = scaleForButton();
		linkImage.adjustSprite(offKeyForLink(buttonItem.storyLink),onKeyForLink(buttonItem.storyLink));
		// Alpha is restored to full after the refresh.
		linkImage.gameObject.SendMessage("setChildrenAlpha",1f,SendMessageOptions.DontRequireReceiver);
	}
	
	private string keyWithConfig(string config) {
		string tempKey = BBConfigManager.instance.stringForKey(config);
		// Keeps only the text before the first dot, so a value "arrow.png" gives "arrow"; a value
		// with no dot is returned whole.
		string[] listKeys = tempKey.Split(new char[] {'.'});
		return listKeys[0];
	}
	
	public string onKeyForLink(BBStoryLink link) {
		// The block type takes priority over a custom image. Otherwise a linkImage name from the
		// record gets an _on suffix, and any other link falls back to its type's key.
		if (link.type == BBLinkType.BLOCK) {
			return blockOnKey;
		}
		
		if (link.record.ContainsKey("linkImage")) {
			string imageName = link.record["linkImage"] as string;
			return imageName + "_on";
		}
		
		return onKeyForType(link.type);
	}
	
	public string offKeyForLink(BBStoryLink link) {
		if (link.type == BBLinkType.BLOCK) {
			return blockOffKey;
		}
		
		if (link.record.ContainsKey("linkImage")) {
			string imageName = link.record["linkImage"] as string;
			return imageName + "_off";
		}
		
		return offKeyForType(link.type);
	}
	
	/// <summary>
	/// STAT and RIDDLE share the roll sprite and ITEM shares the trade sprite. Any type not listed
	/// gets the block sprite.
	/// </summary>
	public string onKeyForType(BBLinkType linkType) {
		if (linkType == BBLinkType.ARROW) {
			return arrowOnKey;
		}
		if (linkType == BBLinkType.BLOCK) {	
			return blockOnKey;
		}
		if (linkType == BBLinkType.COMBAT) {
			return combatOnKey;
		}
		if (linkType == BBLinkType.ROLL) {
			return rollOnKey;
		}
		if (linkType == BBLinkType.SKILL) {
			return skillOnKey;
		}
		if (linkType == BBLinkType.TRADE) {
			return tradeOnKey;
		}
		if (linkType == BBLinkType.STAT) {
			return rollOnKey;
		}
		if (linkType == BBLinkType.ITEM) {
			return tradeOnKey;
		}
		if (linkType == BBLinkType.RIDDLE) {
			return rollOnKey;
		}
		

		
		return blockOnKey;
	}
	
	/// <summary>
	/// Follows the same type-to-sprite mapping as onKeyForType, using the off keys.
	/// </summary>
	public string offKeyForType(BBLinkType linkType) {
		if (linkType == BBLinkType.ARROW) {
			return arrowOffKey;
		}
		if (linkType == BBLinkType.BLOCK) {
			return blockOffKey;
		}
		if (linkType == BBLinkType.COMBAT) {
			return combatOffKey;
		}
		if (linkType == BBLinkType.ROLL) {
			return rollOffKey;
		}
		if (linkType == BBLinkType.SKILL) {
			return skillOffKey;
		}
		if (linkType == BBLinkType.TRADE) {
			return tradeOffKey;
		}
		if (linkType == BBLinkType.STAT) {
			return rollOffKey;
		}
		if (linkType == BBLinkType.ITEM) {
			return tradeOffKey;
		}
		if (linkType == BBLinkType.RIDDLE) {
			return rollOffKey;
		}
		
		return blockOffKey;
	}
}
