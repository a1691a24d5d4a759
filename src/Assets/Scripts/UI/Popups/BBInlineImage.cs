/*
 * Loads a full-resolution image onto a renderer and fits it inside limits from
 * BBOrientationController and the screen width. The box collider is sized to the image, and
 * zooming is allowed only when config allows it and the name is not in the exception list.
 */
using UnityEngine;

public class BBInlineImage : MonoBehaviour {
	
	public Vector2 	listedImageSize;
	public bool		showAtStart=false;
	
	public	Renderer	imageRenderer;
	
	public	string	resourceDirectory=string.Empty;
	public	string	imageName=string.Empty;
	
	public	string	fullRezImageName;
	
	public float	maxWidth=300f;
	public float	maxHeight=500f;
	
	public string			placeholderName="placeholder";
	
	public		float	finalWidth;
	public		float	finalHeight;
	
	// Use this for initialization
	void Start () {
		if(showAtStart) {
			loadTexture();
		}
	}
	
	public void clearImage() {
	}
		
	public void checkBigifyStatus() {
		// The collider is disabled when zooming is off, so the image takes no clicks.
		if(BBConfigManager.instance.boolForKey("allow image zooming")==false) {
			GetComponent<BoxCollider>().enabled=false;
			return;
		}
		string exceptionList= BBConfigManager.instance.stringForKey("image zoom exception list");
		if(exceptionList!=null) {
			// The exception list is comma-separated and must match imageName exactly.
			string[] exceptions = exceptionList.Split(","[0]);
			foreach(string exception in exceptions) {
				if(exception == imageName) {
					GetComponent<BoxCollider>().enabled=false;
					return;
				}
			}
		}
		GetComponent<BoxCollider>().enabled=true;
	}
	
	
	public void loadTexture () {
		string	properImageName=imageName;
		if(PlayerPrefs.GetInt("BBSkinMode",0)==1) {
			// Skin mode 1 uses the plain variant by removing "_col" from the name.
			properImageName=imageName.Replace("_col",string.Empty);
		}
		
		fullRezImageName=properImageName;
		BBResourceLoader.findFullRezImage(this,properImageName, imageRenderer.material,0.2f);
		setSize();
		
		imageRenderer.gameObject.transform.localScale=new Vector3(finalWidth,finalHeight,1);
		
		BoxCollider theCollider = gameObject.GetComponent<BoxCollider>();
		if(theCollider!=null) {
			theCollider.size=new Vector3(finalWidth,finalHeight,1);
		}
		// Frees unused assets and runs a collection after loading a large texture.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		checkBigifyStatus();
	}
	
	void setSize() {
		maxHeight = BBOrientationController.instance.maxInlineImageHeight;
		maxWidth = BBOrientationController.instance.maxInlineImageWidth;
		
		finalWidth=listedImageSize.x;
		finalHeight=listedImageSize.y;
		
		
		// An image smaller than both limits keeps its listed size.
		if(finalWidth<maxWidth && finalHeight<maxHeight) {
			return;
		}
		
		// Uses the smaller of the two ratios so both sides fit. Example: a 600x400 image with
		// 300x500 limits gives ratios 1.25 and 0.5, so 0.5 is used and the image becomes 300x200.
		float scaleFactor = maxHeight/finalHeight;
		if(maxWidth/finalWidth<scaleFactor) {
			scaleFactor=maxWidth/finalWidth;
		}
		
		finalWidth*=scaleFactor;
		finalHeight*=scaleFactor;
		
		// A second pass scales the image down again if it is still wider than the screen.
		if(finalWidth>BBGameScreen.Width()) {
			scaleFactor=BBGameScreen.Width()/finalWidth;
			finalWidth*=scaleFactor;
			finalHeight*=scaleFactor;
		}
	}
	
}
