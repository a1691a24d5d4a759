/*
 * Binds a UICheckbox to an integer PlayerPrefs key: lateLoad sets the box from the stored value,
 * where 1 means checked and anything else unchecked, and each later OnActivate writes 1 or 0,
 * saves, and posts the configured notification.
 */
using UnityEngine;

public class BBUICheckboxToggle : MonoBehaviour
{
	public string preferenceKey;
	
	public string notification;
	
	public bool didStart = false;
	
	public void Start()
	{
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad()
	{
		if(preferenceKey == null)
		{
			Debug.Log("NO PREFERENCE KEY SET!! " + gameObject.name);
			return;
		}
		var checkboy = gameObject.GetComponent<UICheckbox>();
		if(PlayerPrefs.GetInt(preferenceKey, 0) == 1)
		{
			checkboy.isChecked = true;
		}
		else{
			checkboy.isChecked = false;
		}
		didStart = true;
	}
	
	void OnActivate()
	{
		// didStart becomes true only after lateLoad has set isChecked, so activations raised while
		// loading neither write back nor post.
		if(!didStart)
		{
			return;
		}
		var checkboy = gameObject.GetComponent<UICheckbox>();
		if(checkboy.isChecked)
		{
			PlayerPrefs.SetInt(preferenceKey, 1);
		}
		else
		{
			PlayerPrefs.SetInt(preferenceKey, 0);
		}
		PlayerPrefs.Save();
		BBNotificationServer.instance.postNotification(notification);
	}
}
