/*
 * Runs the one shared modal popup: callers set its text, buttonCount, per-index labels and
 * actions, and an optional input placeholder, then call showPopup. Button objects are made from
 * buttonPrefab only when more are needed and are reused afterwards, with those past buttonCount
 * hidden. A press arrives as buttonPressed(index), which closes the popup, keeping the typed text
 * for inputString, and then runs the action stored for that index.
 */
using System;
using System.Collections;
using UnityEngine;

// the shared modal popup: a text, an optional input field and up to buttonCount buttons.
// Each button is a child object whose BBPopupButtonAction sends buttonPressed(index) here.
public class BBUIPopupPanel : MonoBehaviour
{
	public GameObject popupRoot;		// shown while the popup is up
	public UILabel contentsLabel;
	public UILabel inputLabel;			// the input field; the player types into its text
	public GameObject buttonPrefab;		// a button: a BBPopupButtonAction and a UILabel
	public float buttonSpacing = 80f;
	public bool isShowing = false;

	private int count = 0;
	private ArrayList buttons = new ArrayList();
	/// <summary>
	/// Both tables are keyed by button index and never cleared, so a label or action set for an
	/// earlier popup stays on that index until it is set again.
	/// </summary>
	private Hashtable buttonLabels = new Hashtable();
	private Hashtable buttonActions = new Hashtable();
	/// <summary>
	/// Null means no input field. unpop resets it, so setInputLabel must be called again before
	/// each popup that needs input.
	/// </summary>
	private string inputPlaceholder = null;
	private string lastInput = string.Empty;

	private class MessageAction
	{
		public GameObject target;
		public string method;
	}

	private static BBUIPopupPanel sharedInstance = null;

	public static BBUIPopupPanel sharedPopupPanel {
		get {
			if (sharedInstance == null)
				sharedInstance = FindObjectOfType(typeof(BBUIPopupPanel)) as BBUIPopupPanel;
			return sharedInstance;
		}
	}

	public int buttonCount {
		get { return count; }
		set { count = value; }
	}

	public void setPopupContents(string contents)
	{
		contentsLabel.text = contents;
	}

	public void appendPopupContents(string contents)
	{
		contentsLabel.text = contentsLabel.text + contents;
	}

	public void setButtonLabel(int index, string label)
	{
		buttonLabels[index] = label;
	}

	public void setButtonAction(int index, string method, GameObject target)
	{
		buttonActions[index] = new MessageAction { target = target, method = method };
	}

	public void setButtonAction(int index, string method, BBPopupLink link)
	{
		buttonActions[index] = link;
	}

	public void setButtonAction(int index, Action action)
	{
		buttonActions[index] = action;
	}

	public void setInputLabel(string placeholder)
	{
		inputPlaceholder = placeholder;
	}

	// what the player typed into the input field of the last popup
	public string inputString()
	{
		if (isShowing) {
			return typedText();
		}
		return lastInput;
	}

	private string typedText()
	{
		// Text still equal to the placeholder counts as nothing typed: with placeholder "Name"
		// left untouched, this returns an empty string.
		if (inputLabel == null || inputLabel.text == inputPlaceholder) {
			return string.Empty;
		}
		return inputLabel.text;
	}

	public void showPopup()
	{
		popupRoot.SetActive(true);
		while (buttons.Count < count) {
			GameObject button = NGUITools.AddChild(popupRoot, buttonPrefab);
			button.name = "PopupButton" + buttons.Count;
			BBPopupButtonAction action = button.GetComponent<BBPopupButtonAction>();
			action.popupDelegate = gameObject;
			// Each new button's buttonTag equals its index in buttons, the same index showPopup
			// uses to look up its label.
			action.buttonTag = buttons.Count;
			buttons.Add(button);
		}

		for (int i = 0; i < buttons.Count; i++) {
			GameObject button = buttons[i] as GameObject;
			button.SetActive(i < count);
			if (i >= count) continue;
			// Buttons are centred on x = 0, two spacings apart: count 3 with spacing 80 gives x of
			// -160, 0 and 160, all at y = -160.
			button.transform.localPosition = new Vector3((i - (count - 1) * 0.5f) * buttonSpacing * 2f, -buttonSpacing * 2f, 0f);
			button.GetComponentInChildren<UILabel>().text = buttonLabels[i] as string;
		}

		if (inputLabel != null) {
			inputLabel.gameObject.SetActive(inputPlaceholder != null);
			inputLabel.text = inputPlaceholder == null ? string.Empty : inputPlaceholder;
		}

		isShowing = true;
	}

	public void unpop()
	{
		if (isShowing) {
			lastInput = typedText();
		}
		inputPlaceholder = null;
		popupRoot.SetActive(false);
		isShowing = false;
	}

	// a press closes the popup, then runs the button's action
	public void buttonPressed(int index)
	{
		if (!isShowing) return;
		// Closing before running the action lets the action open a new popup without it being
		// hidden straight away. It also lets the action read the typed text through inputString.
		unpop();

		object action = buttonActions[index];
		if (action is MessageAction) {
			MessageAction message = action as MessageAction;
			if (message.target != null) {
				message.target.SendMessage(message.method, SendMessageOptions.DontRequireReceiver);
			}
		} else if (action is BBPopupLink) {
			(action as BBPopupLink).performPopupButtonAction(index);
		} else if (action is Action) {
			(action as Action)();
		}
	}
}
