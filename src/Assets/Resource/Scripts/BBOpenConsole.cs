/*
 * Posts BBConsoleOpenNotification after a press is held for about pressTimeToActivate seconds.
 */
using UnityEngine;
using System.Collections;

public class BBOpenConsole : MonoBehaviour 
{
	public bool stillPressed = false;
	public float pressTimeToActivate = 3.0f;
	
	void OnPress(bool down)
	{
		if (down == false) stillPressed = false;
		
		if (down)
		{
			stillPressed = true;
			// A new press restarts the countdown from the full time.
			StopAllCoroutines();
			StartCoroutine(checkPressLength());
		}
		Debug.Log("PRESS!");
	}
	
	IEnumerator checkPressLength()
	{
		float countdown= pressTimeToActivate;
		// Releasing clears stillPressed, which ends the loop without posting; firing also clears
		// it, so it posts once per hold.
		while(stillPressed == true)
		{
			countdown -= 0.1f;
			if (countdown < 0)
			{
				Debug.Log("BAM!!");
				BBNotificationServer.instance.postNotification("BBConsoleOpenNotification");
				stillPressed = false;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}
