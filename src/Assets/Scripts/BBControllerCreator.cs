/*
 * Sets up the scene controller once: if a config manager already exists the creator removes
 * itself, otherwise it settles the stored language preference and instantiates the controller
 * prefab.
 */
using UnityEngine;

public class BBControllerCreator : MonoBehaviour {

	public GameObject sceneControlPrefab;
	/// <summary>
	/// Element 0 is the fallback used when a stored language is no longer supported.
	/// </summary>
	public BBLanguage[] supportedLanguages = new BBLanguage[1];
	void Awake () 
	{
		// Reading instance also loads the root config when a manager is found; when none is found
		// it logs, returns null, and setup continues.
		if (BBConfigManager.instance != null)
		{
			Destroy(this.gameObject);
			return;
		}		
		
		if (!PlayerPrefs.HasKey("au.com.privivel.language"))
		{
			
			// With several languages and a system language other than a supported French or
			// Spanish, no preference is written here.
			if (this.supportedLanguages.Length == 1)
			{
				Debug.Log("setting language to default:" + this.supportedLanguages[0]);
				PlayerPrefs.SetString("au.com.privivel.language",BBControllerCreator.twoLetterLanguageCode(this.supportedLanguages[0]));
			}
			else
			{
				if (Application.systemLanguage == SystemLanguage.French && lannguageIsSupported(BBLanguage.FRENCH))
				{
					PlayerPrefs.SetString("au.com.privivel.language",BBControllerCreator.twoLetterLanguageCode(BBLanguage.FRENCH));
				}
				if (Application.systemLanguage == SystemLanguage.Spanish && lannguageIsSupported(BBLanguage.SPANISH))
				{
					PlayerPrefs.SetString("au.com.privivel.language",BBControllerCreator.twoLetterLanguageCode(BBLanguage.SPANISH));
				}
			}
		}
		else
		{
			// A stored fr or es code that this build no longer supports is replaced by the first
			// supported language.
			if (!lannguageIsSupported(BBLanguage.FRENCH) && PlayerPrefs.GetString("au.com.privivel.language") == "fr")
			{
				PlayerPrefs.SetString("au.com.privivel.language",BBControllerCreator.twoLetterLanguageCode(this.supportedLanguages[0]));
			}
			if (!lannguageIsSupported(BBLanguage.SPANISH) && PlayerPrefs.GetString("au.com.privivel.language") == "es")
			{
				PlayerPrefs.SetString("au.com.privivel.language",BBControllerCreator.twoLetterLanguageCode(this.supportedLanguages[0]));
			}
		}
		
		GameObject controllerInstance = Instantiate(this.sceneControlPrefab) as GameObject;
		controllerInstance.name = "_SCENE_CONTROL";
	}
	
	public static string twoLetterLanguageCode(BBLanguage langEnum)
	{
		if (langEnum == BBLanguage.ENGLISH) return "en";
		if (langEnum == BBLanguage.FRENCH) return "fr";
		if (langEnum == BBLanguage.SPANISH) return "es";
		// Any other enum value falls back to "en".
		return "en";
	}
	
	public bool lannguageIsSupported(BBLanguage langEnum)
	{
		for (int i=0; i < this.supportedLanguages.Length; i++)
		{
			if (this.supportedLanguages[i] == langEnum) return true;
		}
		return false;
	}
}
