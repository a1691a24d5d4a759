/*
 * Shows or hides a target, or the target's children, depending on the PlayerPrefs BBSkinMode
 * value. Mode 0 uses activeInNormal and any other value uses activeInRetro.
 */
using UnityEngine;

public class BBOrientationSkin : BBOrientationAnimation {

	public GameObject target;
	public bool targetChildren;
	
	public bool activeInNormal;
	public bool activeInRetro = true;
	
	public override void setupAnimation(){
		if(target == null){
			target = gameObject;
		}
		orientationWillChange();
	}
	
	public override void orientationWillChange(){
		// GetInt returns 0 for a missing key, so the normal skin applies until a mode is saved.
		if(PlayerPrefs.GetInt("BBSkinMode") == 0){
			if(activeInNormal){
				setState(true);
			} else {
				setState(false);
			}
		} else {
			if(activeInRetro){
				setState(true);
			} else {
				setState(false);
			}
		}
	}
	
	public void setState(bool state){
		if(targetChildren){
			target.setChildrenActive(state);
		} else {
			target.SetActive(state);
		}
	}
	
}
