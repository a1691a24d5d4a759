/*
 * Picks the first scene each time this object is enabled: the main menu when allowAutoSkip is set
 * and the BBSkipIntro preference is 1, and the intro otherwise. loadScene fades through the
 * BBSceneLoader object when one exists and loads directly when none does.
 */
using UnityEngine;

public class BBLoadScenePicker : MonoBehaviour {
    public GameObject backgroundLoader;
    public bool allowAutoSkip;
    public string mainMenuSceneName = "mainMenu";
    public string introSceneName = "introScene";
    
    void OnEnable() {
        if (allowAutoSkip && PlayerPrefs.GetInt("BBSkipIntro",0) == 1) {
            Debug.Log("VideoPlayer: skip intro: skipping");
            loadScene(mainMenuSceneName);
        } else {
            loadScene(introSceneName);
        }
    }
    public void loadScene(string sceneName) {
        // The inspector value is replaced by a lookup by name on every call.
        backgroundLoader = GameObject.Find("BBSceneLoader");
        if (backgroundLoader == null) {
            Debug.Log("CANNOT FIND LOAD FADER! JUST LOADING WITH NO FADE");
            Application.LoadLevel(sceneName);
        } else {
            BBSceneLoader loadScript = backgroundLoader.GetComponent<BBSceneLoader>();
            // The fade-and-load call is passed as a callback to BBAnimationHelper.playOnNextFrame
            // rather than made here.
            BBAnimationHelper.playOnNextFrame(this,()=>{loadScript.fadeAndloadScene(sceneName);});
        }
    }
    
    public void loadMainMenu() {
        Debug.Log("VideoPlayer: loadMainMenu");
        loadScene(mainMenuSceneName);
    }
}
