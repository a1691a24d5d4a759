/*
 * Test receiver that records each message or notification it gets, adding the touch phase, object,
 * popup or key text when the message carries one. listen registers it with the notification server
 * for three layout and page-flipper notifications; other messages reach it only when they are sent
 * to its object.
 */
using System.Collections.Generic;
using UnityEngine;

// stands where another area's receiver would: notes the messages and notifications it gets
public class Heard : MonoBehaviour
{
	/// <summary>
	/// Names in arrival order; tests compare the whole list, so an extra or repeated message fails
	/// them.
	/// </summary>
	public List<string> names = new List<string>();
	// an object that hears the layout's and the page flipper's notifications
	public static Heard listen()
	{
		Heard heard = new GameObject("Heard").AddComponent<Heard>();
		foreach (string name in new[] { "BBSectionDidReflow", "BBSectionReflowDidFinish", "BBLastPageInSectionReached" })
			BBNotificationServer.instance.addObserver(heard.gameObject, name);
		return heard;
	}
	void BBSectionDidReflow() { names.Add("BBSectionDidReflow"); }
	void BBSectionReflowDidFinish() { names.Add("BBSectionReflowDidFinish"); }
	void BBLastPageInSectionReached() { names.Add("BBLastPageInSectionReached"); }
	void BBFlipForward() { names.Add("BBFlipForward"); }
	void BBFlipBackward() { names.Add("BBFlipBackward"); }
	void BBTogglePageButtons() { names.Add("BBTogglePageButtons"); }
	void BBCloseBackingPanel() { names.Add("BBCloseBackingPanel"); }
	void BBConfigDidUpdate() { names.Add("BBConfigDidUpdate"); }
	void OnClick() { names.Add("OnClick"); }
	/// <summary>
	/// A touch entry adds its phase and the touched object's name, so tests can tell touches apart.
	/// </summary>
	void singleTouch(BBTouchEvent touch) { names.Add("singleTouch " + touch.phase + " " + touch.touchedObject.name); }
	void onSwipe() { names.Add("onSwipe"); }
	void BBEscButtonPressed() { names.Add("BBEscButtonPressed"); }
	void startUnpop(GameObject popup) { names.Add("startUnpop " + popup.name); }
	void deleteSprite() { names.Add("deleteSprite"); }
	void buttonDidPress() { names.Add("buttonDidPress"); }
	void doMouseEnter() { names.Add("doMouseEnter"); }
	void doMouseStay() { names.Add("doMouseStay"); }
	void doMouseExit() { names.Add("doMouseExit"); }
	void doTouchUp() { names.Add("doTouchUp"); }
	void reportKeyEvent(string text) { names.Add("reportKeyEvent " + text); }
	void reportKeyEventFinish(string text) { names.Add("reportKeyEventFinish " + text); }
}
