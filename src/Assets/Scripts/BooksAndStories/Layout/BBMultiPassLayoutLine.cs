using UnityEngine;
using System.Collections.Generic;

public class BBMultiPassLayoutLine : MonoBehaviour
{
	// defines the items along a line of text
	// how much space should be between words, by default
	public float minSpace = 3;
	public float normalSpace = 6;
	
	// these variables are used later on to center a line or justify a line
	public BBTextAlignment alignment;
	
	// is this line an option for a page break?
	public bool 	optionalPagebreak;
	public bool		forcePagebreak;
	
	// values that changed from static calculation to dynamic
	public float	width = 0;
	public float	height = 0;
	public float	indent;
	private float	openSpace;
	private float 	totalWordWidth = 0;
	public bool		hasAtLeastOneWord = false;
	public bool		isImagePlaceholder = false;
	private bool	didOverflow = false;
	private bool	useImageOverflow = false;
	
	//this is an optimization to avoid looking for our own transform at runtime
	private Transform myTransform;
	
	/// <summary>
	/// A link word with its image may run past the line end by up to this many units.
	/// </summary>
	private float	imageOverflow = 21f;
	
	//the json elements that are inline with the paragraph text
	private List<BBLayoutItem> words = new List<BBLayoutItem>();
	
	//the dynamically loading image:
	public BBInlineImage image;
	
	public void clearLine() {
		image = null;
		BBWordPool.instance.returnWordsToPool(words);
		words.Clear();		
	}
	
	/// <summary>
	/// openSpace starts from the line's current width, so width must already hold the right value
	/// when this is called.
	/// </summary>
	public void resetLine()
	{
		// cache this to avoid huge numbers of runtime .transform calls, which are expensive
		if (myTransform == null) {
			myTransform = transform;	
		}
		
		hasAtLeastOneWord = false;
		isImagePlaceholder = false;
		didOverflow = false;
		openSpace = width;
		optionalPagebreak = false;		
		forcePagebreak = false;		
		useImageOverflow = false;		
		indent = 0;
		totalWordWidth = 0;
		alignment = BBTextAlignment.JUSTIFY;
	}
	
	public void addIndent(float indentSize)
	{
		indent = indentSize;
		openSpace -= indent;
	}

	/// <summary>
	/// Fails if the line already holds words. On success the line becomes an image placeholder, and
	/// its height becomes the image height plus the bottom buffer. The top buffer is added only
	/// when the image is not first on the page.
	/// </summary>
	public bool attachImage(BBInlineImage attached, bool isFirstOnPage)
	{
		if (hasAtLeastOneWord) {
			return false;
		}	
		
		image = attached;
		height = image.finalHeight;
		
		if (!isFirstOnPage) {
			height += BBConfigManager.instance.floatForKey("page layout image top buffer");	
		}
		height += BBConfigManager.instance.floatForKey("page layout image bottom buffer");
		
		isImagePlaceholder = true;
		hasAtLeastOneWord = true;
		
		return true;
	}

	//these two methods don't really belong in this framework
	public bool addWordAndImage(string word, BBLayoutItem linkImage)
	{
		if (isImagePlaceholder) {
			return false;
		}
		
		BBLayoutWord newWord = BBWordPool.instance.nextAvailableWord(word);
		newWord.gameObject.SetActive(true);
		
		// link image width returns width, storylink returns 0
		float imageWidth = linkImage.wordWidth();
		// The cost already includes one minSpace plus the image width. For example, word 90 + gap
		// 3 + image 20 = 113. Against an openSpace of 100 this still fits, because 113 ≤ 100 + 21,
		// and the line is marked as overflowing.
		float instanceWordWidth = newWord.relativeWordWidth() + minSpace + imageWidth;
			
		if (openSpace < instanceWordWidth) {	
			// line full, stop placing words
			// allow overflow of placement of n pixels
			if (openSpace + imageOverflow < instanceWordWidth) {
				BBWordPool.instance.returnWordToPool(newWord);
				didOverflow = true;
				return false;
			}
			else {
				useImageOverflow = true;
			}
		}

		// because this word will be placed, let's update the lines' values
		
		// add new word to link
		words.Add(newWord);
		// add image to link
		words.Add(linkImage);
		
		if (hasAtLeastOneWord) {
			openSpace -= minSpace;
		}

		hasAtLeastOneWord = true;
		openSpace -= instanceWordWidth;
		totalWordWidth += instanceWordWidth;
		
		return true;
	}
	
	public bool addWord(string word)
	{
		if (isImagePlaceholder) {
			return false;
		}

		BBLayoutWord newWord = BBWordPool.instance.nextAvailableWord(word);
		newWord.gameObject.SetActive(true);
		
		float instanceWordWidth = newWord.relativeWordWidth();
		
		// A gap is needed only when a word already precedes this one.
		if (openSpace < instanceWordWidth + (hasAtLeastOneWord ? minSpace : 0)) {
			// line full, stop placing words
			BBWordPool.instance.returnWordToPool(newWord);
			
			didOverflow = true;
			return false;
		}
		
		// because this word will be placed, let's update the lines' values
		words.Add(newWord);
		
		// Gaps come out of openSpace but are not counted in totalWordWidth, so alignment can
		// spread the free space again.
		if (hasAtLeastOneWord) {
			openSpace -= minSpace;
		}

		hasAtLeastOneWord = true;
		
		openSpace -= instanceWordWidth;
		totalWordWidth += instanceWordWidth;
		
		return true;
	}
	
	public void roundToPosition(Vector3 pos)
	{	
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		
		transform.localPosition = pos;
	}
	
	// -------------------------------------
	
	/// ------------------------------------ 
	// justification methods
	// ------------------------------------ 
	
	public void alignWords()
	{
		if (isImagePlaceholder) {
			alignImage();
			return;	
		}
		
		// Only lines that ended because the next word did not fit are justified. The last line of
		// a paragraph is left-aligned.
		if (alignment == BBTextAlignment.JUSTIFY && didOverflow) {
			alignWordsJustify();
			return;
		}
		if (alignment == BBTextAlignment.JUSTIFY && !didOverflow) {
			alignWordsLeft();
			return;	
		}
		if (alignment == BBTextAlignment.CENTER) {
			alignWordsCenter();
			return;
		}
		if (alignment == BBTextAlignment.LEFT) {
			alignWordsLeft();
			return;				
		}
	}
	
	public void alignImage()
	{
		Vector3 newPosition = Vector3.zero;
		
		newPosition.x += width / 2f;
		newPosition.y -= height / 2f;
		
		// The image is centred on the line's width and hangs half its height below the line
		// origin.
		image.gameObject.transform.parent = myTransform;
		image.gameObject.transform.localScale = Vector3.one;
		image.gameObject.transform.localPosition = newPosition;
	}
	
	public void alignWordsLeft()
	{
		// normalSpace is used when the gaps fit in the free width, and minSpace otherwise.
		float minTotalSpace = (words.Count - 1) * normalSpace;
		float availableSpace = (width - indent) - totalWordWidth;
		
		if (minTotalSpace < availableSpace) {
			placeWordsWithSpace(indent, normalSpace);
		}
		else {
			placeWordsWithSpace(indent, minSpace);
		}
	}
	
	public void alignWordsCenter()
	{
		float minTotalSpace = (words.Count - 1) * minSpace;
		float startx = (width / 2f) - ((totalWordWidth + minTotalSpace) / 2f);
		
		placeWordsWithSpace(startx, minSpace);
	}
	
	public void alignWordsJustify()
	{
		float totalOpenSpace = width - indent - totalWordWidth;
		
		if (useImageOverflow) {
			totalOpenSpace = width + imageOverflow - indent - totalWordWidth;
		}
		
		// The free width is shared between the gaps. For example, width 300, no indent, 270 units
		// of words over 4 items gives 30 / 3 = 10 per gap.
		float spaceSizeThisLine = totalOpenSpace / (words.Count - 1);
		
		placeWordsWithSpace(indent, spaceSizeThisLine);
	}
	
	public void placeWordsWithSpace(float startx, float spaceSize)
	{
		Vector3 newPosition = Vector3.zero;
		newPosition.x = startx;
		
		foreach(BBLayoutItem item in words) {
			item.transform.parent = myTransform;
			item.transform.localScale = Vector3.one;
			
			item.roundToPosition(newPosition);
			
			// Each item's position is rounded, but the cursor advances by the unrounded width plus
			// the gap.
			newPosition.x += item.relativeWordWidth() + spaceSize;
			item.adjustVerticalPlacement();
		}
	}
}
