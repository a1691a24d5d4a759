/*
 * Logs a tick with the time since level load once per second for as long as the component runs.
 */
using System.Collections;
using UnityEngine;

public class BBStillAlive : MonoBehaviour 
{
	void Start()
	{
		StartCoroutine(tickTock());
	}

	IEnumerator tickTock()
	{
		while(true)
		{
			print("tick tock " + Time.timeSinceLevelLoad);
			yield return new WaitForSeconds(1.0f);
		}
	}
	
}
