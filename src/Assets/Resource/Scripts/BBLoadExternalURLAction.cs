/*
 * Opens url in the system's handler, either on click or by a delayOpen call.
 */
using UnityEngine;

public class BBLoadExternalURLAction : MonoBehaviour 
{
	public string url;
	public string urlKey;
	
	public void setExternalURL(string newUrl)
	{
		url = newUrl;	
	}
	
	void OnClick()
	{
		Application.OpenURL(url);
	}
	
	public void delayOpen()
	{
		Application.OpenURL(url);
	}
}
