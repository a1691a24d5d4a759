/*
 * Opens and closes a target panel with a scale pop. A click calls popup, either at once or 0.1
 * seconds later when delay is set, and BBCloseSettingsNotification calls unpop if the panel is
 * open. didPopup records the open state so neither action repeats. Each action broadcasts an
 * appear or disappear message to the panel, hands the scaling to BBPopupper, then marks the panel
 * changed 0.1 seconds later.
 */
using UnityEngine;

public class BBPopupPanelAction : MonoBehaviour {
    
    public GameObject panelToPop;
    public bool didPopup = false;
    public bool delay = false;
    public bool popupOnTouch = true; // can be added directly to the item with a button script
	
	void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject, "BBCloseSettingsNotification");
	}
	
	void OnClick()
	{
		// With popupOnTouch off, the panel opens only when popup is called directly.
		if(!popupOnTouch)
		{
			return;	
		}
		if(!didPopup)
		{	
			if(delay)
			{
				Invoke("popup", 0.1f);
			}
			else{
				popup();
			}
		}
	}
	
	void BBCloseSettingsNotification()
	{
		if(didPopup)
		{
			unpop();	
		}
	}
	
    public void popup()
    {
		didPopup = true;
        panelToPop.BroadcastMessage("panelWillAppear", SendMessageOptions.DontRequireReceiver);
        BBPopupper.lerpPop(panelToPop.transform);	
		Invoke("markPanel", 0.1f);
    }
	
	public void unpop()
	{
		didPopup = false;
        panelToPop.BroadcastMessage("panelWillDisappear", SendMessageOptions.DontRequireReceiver);
        BBPopupper.lerpUnpop(panelToPop.transform);	
		Invoke("markPanel", 0.1f);
	}
	
	public void markPanel()
	{
		panelToPop.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);	
	}
}
