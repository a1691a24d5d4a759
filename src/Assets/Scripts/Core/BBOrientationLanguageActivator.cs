/*
 * At Start, keeps the GameObject active only when the stored language code ("en" by default, "fr"
 * or "es") matches activeLanguage. Any other combination deactivates it.
 */
using UnityEngine;

public class BBOrientationLanguageActivator : MonoBehaviour {
  
  public BBLanguage activeLanguage;
  
  void Start () {
    string lang = PlayerPrefs.GetString("au.com.privivel.language", "en");
    bool shouldActivate = false;
    if (lang == "en" && activeLanguage == BBLanguage.ENGLISH) {
      shouldActivate = true;
    } else if (lang == "fr" && activeLanguage == BBLanguage.FRENCH) {
      shouldActivate = true;
    } else if (lang == "es" && activeLanguage == BBLanguage.SPANISH) {
      shouldActivate = true;
    }
    
    gameObject.SetActive(shouldActivate);
  }
}
