/*
 * On clip trigger, sends OnClick to buttonToActivate, which runs any OnClick method on its
 * components.
 */
using UnityEngine;

public class BBClipButton : BBClipEvent
{
	public	GameObject	buttonToActivate;
	
    public override void OnClipTrigger() {
		buttonToActivate.SendMessage("OnClick");
	}
}
