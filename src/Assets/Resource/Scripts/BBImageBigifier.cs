/*
 * Opens a tapped image in the shared big-image viewer when config allows zooming. A BBInlineImage
 * on this object is tried first, and then a BBGalleryItem on the parent. The page buttons are
 * hidden before either check.
 */
using UnityEngine;

public class BBImageBigifier : MonoBehaviour 
{
	public GameObject imageToBigify;
	
	void OnClick()
	{
		if (BBConfigManager.instance.boolForKey("allow image zooming") == false)
		{
			Debug.Log("image zooming is dissallowed");
			return;
		}
		
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
		
		//Check if this is a gallery item, or an inline image
		BBInlineImage inlineImage = this.GetComponent<BBInlineImage>();
		if (inlineImage != null)
		{
			handleInline(inlineImage);
			return;
		}

		BBGalleryItem galleryItem = ((BBGalleryItem)this.transform.parent.GetComponent(typeof(BBGalleryItem)));
		if (galleryItem != null)
		{	
			handleGalleryItem(galleryItem);
			return;
		}
		
	}
	
	void handleInline(BBInlineImage inlineImage)
	{
		GameObject bigImageManager = GameObject.Find("bigImage");
		// Skin mode 0, which is also the default when nothing is stored, gives a black backdrop;
		// any other value gives a white one.
		if (PlayerPrefs.GetInt("BBSkinMode",0) == 0)
		{
			bigImageManager.SendMessage("setFlagColor",Color.black,SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			bigImageManager.SendMessage("setFlagColor",Color.white,SendMessageOptions.DontRequireReceiver);
		}
		
		BBBigImage bigImageManagerObject = bigImageManager.GetComponent<BBBigImage>();
		// The inline image's final width and height set the proportions; the texture is the one
		// already on imageToBigify.
		bigImageManagerObject.showTexture(imageToBigify.renderer.material.mainTexture,inlineImage.finalWidth,inlineImage.finalHeight);
	}
	
	void handleGalleryItem(BBGalleryItem galleryItem)
	{
	}
}
