/*
 * At Start, sets the English or French sprite name and texture from the stored language, which
 * defaults to "en". Any other language leaves both unchanged, and unassigned references are
 * skipped.
 */
using UnityEngine;

public class BBOrientationLanguage : MonoBehaviour {

  public string spriteKey_en;
  public string spriteKey_fr;
  public UISprite sprite;
  public Texture texture_en;
  public Texture texture_fr;
  public UITexture texture;
  
  void Start () {
    string lang = PlayerPrefs.GetString("au.com.privivel.language", "en");
    if (lang == "en") {
      if (sprite != null) {
        sprite.spriteName = spriteKey_en;
      }
      if (texture != null) {
        texture.mainTexture = texture_en;
      }
    } else if (lang == "fr") {
      if (sprite != null) {
        sprite.spriteName = spriteKey_fr;
      }
      if (texture != null) {
        texture.mainTexture = texture_fr;
      }
    }
  }
}
