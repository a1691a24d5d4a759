/*
 * Fades two groups of UI widgets and loads scenes behind them. Start makes every widget opaque,
 * then fades them out at once; on the gamepage scene it waits for the BBSectionReflowDidFinish
 * notification first. fadeAndloadScene fades the widgets in, and backgroundLoad waits for isFading
 * to clear before it starts the asynchronous load.
 */
using UnityEngine;
using System.Collections;

public class BBSceneLoader : MonoBehaviour
{
	public bool		loadOnStart;
	public bool		loadNumberedScene;
	public string	sceneToLoad;
	public int		sceneNumber = -1;
	public UIWidget[]	objectsToFadeFirst;
	public UIWidget[]	objectsToFadeSecond;
	private bool	isFading = false;
	
	public bool fadeInNow;
	public bool fadeOutNow;
	public float	fadeTime = 0.15f;

	/// <summary>
	/// Editor hook: ticking fadeInNow or fadeOutNow in the inspector makes all widgets fully
	/// visible or hidden and clears the flag, so each acts as a one-shot button.
	/// </summary>
	void OnDrawGizmos() {		
		if (fadeInNow) {
			fadeInNow = false;
			setAlpha(objectsToFadeFirst, 1);
			setAlpha(objectsToFadeSecond, 1);
			return;
		}
		
		if (fadeOutNow) {
			fadeOutNow = false;
			setAlpha(objectsToFadeFirst, 0);
			setAlpha(objectsToFadeSecond, 0);
			return;
		}		
	}
	
	void Start() {
		
		setAlpha(objectsToFadeFirst, 1);
		setAlpha(objectsToFadeSecond, 1);
		
		name = "BBSceneLoader";
		Debug.Log("level was loaded!" + Time.realtimeSinceStartup);
		float sceneReadTime = Time.realtimeSinceStartup;
		float startTime = PlayerPrefs.GetFloat("BBSceneLoadTimeStart");
		float diff = sceneReadTime - startTime;
		if (Application.loadedLevelName.ToLower() == "gamepage")
		{
			BBNotificationServer.instance.addObserver(gameObject, "BBSectionReflowDidFinish");	
		}
		else
		{
			fadeOut();
		}		
	}
	
	public void BBSectionReflowDidFinish() {
		BBNotificationServer.instance.removeObserver(gameObject, "BBSectionReflowDidFinish");	
		fadeOut();
	}
	
	public void fadeAndloadScene(string scene) {
		if (loadNumberedScene) {
			fadeIn();
			StartCoroutine(backgroundLoad());
		}
		else {		
			// A config entry named scene + "Scene" overrides the name, e.g. "Map" looks up
			// "MapScene". With no config instance or no entry, the argument is used as is.
			if (BBConfigManager.instance != null && BBConfigManager.instance.stringForKey(scene + "Scene") != null) {
				sceneToLoad = BBConfigManager.instance.stringForKey(scene + "Scene");
			} else {
				sceneToLoad = scene;
			}
			
			fadeIn();
			Debug.Log("Starting Load!" + Time.realtimeSinceStartup);
			// BBFader.OnLevelWasLoaded reads this stamp back to log how long the load took.
			PlayerPrefs.SetFloat("BBSceneLoadTimeStart", Time.realtimeSinceStartup);
			StartCoroutine(backgroundLoad());
		}
	}
	
	public void setAlpha(UIWidget[] widgets, float alpha) {
		foreach(UIWidget item in widgets) {
			Color currentColor = item.color;
			currentColor.a = alpha;
			item.color = currentColor;
		}
	}
	
	public void fadeIn() {
		// In scene index 0 neither fadeIn nor fadeOut runs and isFading stays false, so
		// backgroundLoad loads without waiting.
		if (Application.loadedLevel == 0) {
			return;
		}
		isFading = true;
		// Fades the first group, then the second, each over fadeTime, so the default fade takes
		// 0.3 s; fadeOut runs the groups in reverse order.
		BBAnimationHelper.lerpMe(fadeTime, (lerpValue) => {
			setAlpha(objectsToFadeFirst, lerpValue);
		}, () => {
			BBAnimationHelper.lerpMe(fadeTime, (lerpValue) => {
				setAlpha(objectsToFadeSecond, lerpValue);
			}, () => {
				isFading = false;
			});
		});
	}

	public void fadeOut() {
		if (Application.loadedLevel == 0) {
			return;
		}
		isFading = true;
		BBAnimationHelper.lerpMe(fadeTime, (lerpValue) => {
			setAlpha(objectsToFadeSecond, 1 - lerpValue);
		}, () => {
			BBAnimationHelper.lerpMe(fadeTime, (lerpValue) => {
				setAlpha(objectsToFadeFirst, 1 - lerpValue);
			}, () => {
				isFading = false;
			});
		});
	}

	public void loadComplete() {
	}
	
	IEnumerator backgroundLoad() {
		float loaderTime = 0;
		// Polls every 0.1 s, so the load starts up to 0.1 s after the fade's final callback clears
		// isFading.
		while(isFading) {
			loaderTime += 0.1f;
			yield return new WaitForSeconds(0.1f);		
		}
		
		if (loadNumberedScene) {
			Application.LoadLevelAsync(sceneNumber);
		}
		else {
			Application.LoadLevelAsync(sceneToLoad);
		}
	}	
}
