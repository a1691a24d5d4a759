/*
 * Holds the selectable font sets and returns the regular, bold or italic font of the current set,
 * using the low-resolution array whenever the orientation controller reports low resolution mode.
 * The chosen set index persists in PlayerPrefs under "BBFontSetIndex": Start reads it back and
 * incrementFontSetIndex wraps and writes it. The static helpers put the label or handwritten font
 * and its material on a TextMesh through the lazily found scene instance.
 */
using UnityEngine;

public class BBFontController : MonoBehaviour
{	
	private static BBFontController sharedInstance;
	
	public int currentFontSetIndex;
	public float currentFontSize;
	
	public BBFontSet[] fontSets;
	public BBFontSet[] fontSetsLOW;

	public static float staticFontCharacterSize = 0.5f;
		
	public Font labelFont;
	public Font handwrittenFont;

	public bool dynamicFonts = true;
	
	/// <summary>
	/// The first successful FindObjectOfType result is cached; while none is found, each access
	/// searches again, logs, and returns null.
	/// </summary>
	public static BBFontController instance {
        get {
				if (sharedInstance == null)
        			sharedInstance = FindObjectOfType(typeof(BBFontController)) as BBFontController;
				if (sharedInstance == null) 
				{
					Debug.Log("Could not locate a BBFontController object. You have to have exactly one BBFontController in the scene.");
					return null;
				}
				
				return sharedInstance;
			}		
    }
	
	// Use this for initialization
	void Start () 
	{
		if(PlayerPrefs.HasKey("BBFontSetIndex")) {
			// Runs only when a value was stored, so otherwise the index set in the inspector
			// stands.
			currentFontSetIndex = PlayerPrefs.GetInt("BBFontSetIndex", 0);	
		}
	}
	
	/// <summary>
	/// Wraps only by one step: with 3 sets, index 2 plus 1 gives 3, which resets to 0, and index 0
	/// minus 1 gives -1, which becomes 2. A larger overshoot such as 0 plus 5 also resets to 0
	/// rather than taking a remainder.
	/// </summary>
	public void incrementFontSetIndex(int increment)
	{
		currentFontSetIndex += increment;
		
		if(currentFontSetIndex >= fontSets.Length) {
			currentFontSetIndex = 0;	
		}
		
		if(currentFontSetIndex < 0) {
			currentFontSetIndex = fontSets.Length -1;	
		}
		
		PlayerPrefs.SetInt("BBFontSetIndex", currentFontSetIndex);
	}
	
	/// <summary>
	/// Derives the flag from the orientation controller's current mode, so it must be called again
	/// after that mode changes.
	/// </summary>
	public void updateDynamicFlag()
	{
		// only bother with living dynamic fonts on non-low-res displays.
		
		if(BBOrientationController.instance.resolutionMode == OrientationResolution.Low) {
			dynamicFonts = false;	
		}
		else
		{
			dynamicFonts = true;	
		}
	}
	
	public Font regularTextFont()
	{
		if(BBOrientationController.instance.resolutionMode == OrientationResolution.Low) {
			// Uses the same index as fontSets, so fontSetsLOW needs an entry at every index that
			// is valid for fontSets.
			return fontSetsLOW[currentFontSetIndex].regular;	
		}
		return fontSets[currentFontSetIndex].regular;
	}
	
	public Font boldTextFont()
	{
		if(BBOrientationController.instance.resolutionMode == OrientationResolution.Low) {
			return fontSetsLOW[currentFontSetIndex].bold;
		}
		return fontSets[currentFontSetIndex].bold;
	}
	
	public Font italicTextFont()
	{
		if(BBOrientationController.instance.resolutionMode == OrientationResolution.Low) {
			return fontSetsLOW[currentFontSetIndex].italic;
		}
		return fontSets[currentFontSetIndex].italic;
	}
	
	public string keyForTextFont()
	{
		// Always reads the full-resolution array, whatever the resolution mode.
		return fontSets[currentFontSetIndex].fontKey;
	}
	
	public static void setLabelFont(TextMesh theMesh)
	{
		Font fontToUse = instance.labelFont;
		
		theMesh.font = fontToUse;
    	// The renderer's material is set to the font's own material along with the font itself.
    	theMesh.renderer.material = fontToUse.material;
	}
	
	public static void setHandwrittenFont(TextMesh theMesh)
	{
		Font fontToUse = instance.handwrittenFont;
		
		theMesh.font = fontToUse;
		theMesh.renderer.material = fontToUse.material;
	}
}
