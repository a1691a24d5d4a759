/*
 * Keeps this object only when cheats are on in config, and destroys it otherwise.
 */
using UnityEngine;

public class BBTesterCheat : MonoBehaviour 
{
	void Start()
	{
		if(BBConfigManager.instance.cheatsOn)
		{
			return;
		}

		Destroy(this.gameObject);
	}
}
