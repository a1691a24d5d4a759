using UnityEngine;

/// <summary>
/// Removes this object at start when the BBSkipIntro preference equals 1.
/// </summary>
public class BBSkipIntroDestroyer : MonoBehaviour 
{
	void Start()
	{
		if(PlayerPrefs.GetInt("BBSkipIntro", 0) == 1)
		{
			Destroy(this.gameObject);
		}
	}
}
