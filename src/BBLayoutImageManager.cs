/*
 * Creates inline image objects and caches them by name. imageWithName strips .png, .jpg and .jpeg,
 * then returns the cached image for that name if there is one. Otherwise it takes a new object
 * from the masked or unmasked prefab, chosen by the maskImages config, sets its name and listed
 * size, and loads its texture. clearCache destroys every created object and resets the list, the
 * name map, the index and the shared texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBLayoutImageManager : MonoBehaviour {

	public float defaultImageWidth = 768f;
	public float defaultImageHeight = 1024f;
	
	public GameObject maskedImagePrefab;
	public GameObject nonMaskedImagePrefab;
	
	public string extension = "~ipad";
	
	public Hashtable imageMeta;
	private Hashtable imageMap = new Hashtable();
	private List<BBInlineImage> allImages = new List<BBInlineImage>();
	
	private bool doMaskImages;
	public float maxImageWidth;
	public float maxImageHeight;
	public bool forceExtension;
		
	private int imageIndex;
	
	void Start() {
		maxImageWidth = BBConfigManager.instance.floatForKey("unityInlineImageMaxWidth");
		maxImageHeight = BBConfigManager.instance.floatForKey("unityInlineImageMaxHeight");
		
		doMaskImages = BBConfigManager.instance.boolForKey("maskImages");
		
	}
	
	public void placeSpacerImage(Vector3 position) {
	}
	
	public BBInlineImage imageForRecord(Hashtable record) {
		return imageWithName(record["value"] as string);
	}
	
	public BBInlineImage imageWithName(string imageName) {
		// Every occurrence of these substrings is removed, so "map.png" and "map" share one cache
		// entry.
		string cleanedUpImageName = imageName.Replace(".png",string.Empty).Replace(".jpg",string.Empty).Replace(".jpeg",string.Empty);
	
	
		BBInlineImage image = imageMap[cleanedUpImageName] as BBInlineImage;
		if (image != null) {
			return image;
		}
		
		image = nextImage();
		image.imageName = cleanedUpImageName;
		image.listedImageSize = BBGameController.instance.book.imageSizeForKey(cleanedUpImageName);
		image.loadTexture();
		
		imageMap[cleanedUpImageName] = image;
		
		return image;
	}
	
	public BBInlineImage nextImage() {
		// A new object is instantiated once imageIndex reaches the list's length. The doMaskImages
		// flag read in Start picks which prefab is used.
		if (allImages.Count <= imageIndex) {
			GameObject nextImageObject;
			
			if (doMaskImages) {
				nextImageObject = (GameObject)GameObject.Instantiate(maskedImagePrefab);
			}
			else {
				nextImageObject = (GameObject)GameObject.Instantiate(nonMaskedImagePrefab);
			}
			
			BBInlineImage nextImage = (BBInlineImage)nextImageObject.GetComponent(typeof(BBInlineImage));
			nextImageObject.name = "InlineImage" + allImages.Count;
			allImages.Add(nextImage);
		}
		
		BBInlineImage currentImage = allImages[imageIndex];
		currentImage.gameObject.SetActive(true);
		imageIndex++;
		
		return currentImage;
	}
	
	public void clearCache() {
		foreach (BBInlineImage next in allImages) {
			// Each object is sent stopListening before it is destroyed. The message is optional,
			// so objects without that handler are skipped silently.
			next.gameObject.SendMessage("stopListening", SendMessageOptions.DontRequireReceiver);
			Destroy(next.gameObject);
		}
		
		allImages.Clear();
		imageMap.Clear();
		imageIndex = 0;
		
		BBResourceLoader.resetSharedTexture();
	}
}
