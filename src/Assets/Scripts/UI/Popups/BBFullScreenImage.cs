/*
 * Shows an image full screen: showImage passes the resource path and name to the inline image,
 * loads it and starts both fades. A touch-up reverses the fades and destroys the object after one
 * second.
 */
using UnityEngine;

public class BBFullScreenImage : MonoBehaviour {
	
	public BBFader		blackBackdrop;
	public BBFader		imageFader;
	public BBInlineImage		image;
	
	public bool				showOnStart=false;
	
	public	string			resourceDirectory=string.Empty;
	
	public	string			imageName=string.Empty;
	
	public	Camera			popupCamera;
	
	// Use this for initialization
	void Start () {
		if(showOnStart) {
			showImage();
		}
	}
	
	public void showImage() {
		image.resourceDirectory=resourceDirectory;
		image.imageName=imageName;
		image.loadTexture();
		blackBackdrop.startFade();
		imageFader.startFade();
	}
	
	void doTouchUp () {
		blackBackdrop.startFadeIn(false);
		imageFader.startFadeIn(false);
		// The one-second delay keeps the object alive while the fades run.
		Invoke("delayedDestroy",1.0f);
	}
	
	void delayedDestroy() {
		Destroy(gameObject);
	}
}
