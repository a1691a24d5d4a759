/*
 * Shows one image full-screen over a backdrop whose color is set through setFlagColor.
 * showTexture, showImage and showImageWithName set the canvas scale from the screen's orientation,
 * fill the canvas material, then turn on both the backdrop and the canvas. The scale is in the
 * same units as Screen.width and Screen.height, so the longer screen side is always fully covered.
 * doCloseImage hides both objects and frees memory, and Start calls it so the viewer begins
 * hidden.
 */
using UnityEngine;

public class BBBigImage : MonoBehaviour 
{
	public GameObject blackFlag;
	public GameObject imageCanvas;

	/// <summary>
	/// Fallback image size in the same units as the screen, used only by the parameterless
	/// formatPortrait and formatLandscape.
	/// </summary>
	public float defaultImageWidth = 768.0f;
	public float defaultImageHeight = 1024.0f;
	
	void Start () 
	{
		doCloseImage();
	}
	
	public void setFlagColor(Color theColor)
	{
		blackFlag.renderer.material.color = theColor;
	}
	
	/// <summary>
	/// Scales the canvas by one uniform factor so that its x equals the screen width and the
	/// original's proportions are kept.
	/// </summary>
	public void formatPortrait(GameObject originalImage)
	{
		float screenWidth = Screen.width;
		float imageScale = screenWidth / (originalImage.transform.localScale.x);
		imageCanvas.transform.localScale = (originalImage.transform.localScale * imageScale);
	}
	
	public void formatLandscape(GameObject originalImage)
	{
		float screenHeight = Screen.height;
		float imageScale = screenHeight / (originalImage.transform.localScale.y);
		imageCanvas.transform.localScale = (originalImage.transform.localScale * imageScale);
	}
	
	/// <summary>
	/// Example: a 768x1024 portrait screen and a 384x512 image give tryScale 2, so the scale is
	/// (768,1024,1); on a 1024x768 landscape screen, a 400x300 image gives (1024,768,1).
	/// </summary>
	public void showTexture(Texture texture, float useWidth, float useHeight)
	{
		Debug.Log("Show Texture Big "+useWidth+","+useHeight);
		if (Screen.height > Screen.width) 
		{
			float tryScale = (float)(Screen.width) / (useWidth);
			float tryHeight = useHeight * tryScale;
			imageCanvas.transform.localScale = new Vector3(Screen.width,tryHeight,1.0f);
		}
		else
		{
			float tryScale2 = (float)(Screen.height) / (useHeight);
			float tryWidth = useWidth * tryScale2;
			imageCanvas.transform.localScale = new Vector3(tryWidth,Screen.height,1.0f);
		}
		imageCanvas.renderer.material.mainTexture = texture;
		blackFlag.SetActive(true);
		imageCanvas.SetActive(true);
	}
	
	
	/// <summary>
	/// aspectRatio is width over height: a 768-wide portrait screen with ratio 0.75 gives a scale
	/// of (768,1024,1).
	/// </summary>
	public void showImage(string imageName,float aspectRatio)
	{
		Debug.Log("Show Image Big "+aspectRatio);
		BBResourceLoader.findFullRezImage(this,imageName,imageCanvas.renderer.material,0.0f);
		if (Screen.height > Screen.width)
		{
			float newWidth = Screen.width;
			imageCanvas.transform.localScale = new Vector3(newWidth,newWidth / aspectRatio,1.0f);	
		}
		else
		{
			float newHeight = Screen.height;
			imageCanvas.transform.localScale = new Vector3(newHeight * aspectRatio,newHeight,1.0f);	
		}
		blackFlag.SetActive(true);
		imageCanvas.SetActive(true);
	}
	
	public void showImageWithName(string imageName)
	{
		Debug.Log("start image "+Time.realtimeSinceStartup);
		BBResourceLoader.findFullRezImage(this,imageName,imageCanvas.renderer.material,0.0f);
		if (Screen.height > Screen.width)
		{
			formatPortrait();
		}
		else
		{
			formatLandscape();
		}
		blackFlag.SetActive(true);
		imageCanvas.SetActive(true);
		Debug.Log("end image "+Time.realtimeSinceStartup);
	}

	
	/// <summary>
	/// Example: a screen 640 wide gives a width factor of 640/768, so the height is 1024 times
	/// that, about 853.3.
	/// </summary>
	public void formatPortrait()
	{
		float scaleWidth = (float)(Screen.width) / (defaultImageWidth);
		float tryHeight = defaultImageHeight * scaleWidth;
		imageCanvas.transform.localScale = new Vector3(Screen.width,tryHeight,1.0f);
	}
	
	public void formatLandscape()
	{
		float scaleHeight = (float)(Screen.height) / (defaultImageHeight);
		float tryWidth = defaultImageWidth * scaleHeight;
		imageCanvas.transform.localScale = new Vector3(tryWidth,(float)(Screen.height),1.0f);
	}
	
	public void doCloseImage()
	{
		blackFlag.SetActive(false);
		imageCanvas.SetActive(false);
		// Unloading unused assets and then forcing a collection releases the full-size texture
		// once the canvas no longer shows it.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
		
	
}
