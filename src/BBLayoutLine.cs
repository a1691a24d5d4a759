/*
 * Fills one text line from left to right, then positions its items for the chosen alignment.
 * clearToPoint resets the line at a draw point and sets maxX from width. addWord and addButtonView
 * accept items while they fit, sometimes by choosing a small compression factor, and move an
 * insertion point along. layout then sends that factor to every item and, for centre or justify
 * alignment, moves the items into place.
 */
using UnityEngine;
using System.Collections;

public class BBLayoutLine {
	private ArrayList words = new ArrayList();
	
	/// <summary>
	/// A value below 1 means the line was accepted only by squeezing. Justify can raise it to 1.1
	/// when a line is too sparse.
	/// </summary>
	private float wordCompressFactor = 1f;
	public float width;
	public float height;
	public int spaceWidth = 2;
	
	/// <summary>
	/// Extra width that a line holding an image may run past width, both when fitting and when
	/// justifying.
	/// </summary>
	public float imageOverlineThreshold = 21f;
	
	/// <summary>
	/// The share of each space that can be given up. With spaceWidth 2 and 0.6, five items give
	/// 5*2*0.6 = 6 units of slack.
	/// </summary>
	public float spaceWidthCompressionMax = 0.6f;
	public float uglySpaceThreshold = 20f;
	public BBTextAlignment textAlignment = BBTextAlignment.JUSTIFY;
	
	public int inlineYOffset;
	
	public Vector3 drawPoint;
	private Vector3 insertionPoint;
	public float totalWordWidth;
	public bool linebreak;
	private float maxX;
	private float squeezyImageXOffset;
	private bool hasImage;
	
	public void clearToPoint(Vector3 newDrawPoint) {
		words.Clear();

		drawPoint = newDrawPoint;
		insertionPoint = newDrawPoint;
		wordCompressFactor = 1f;
		totalWordWidth = 0f;
		squeezyImageXOffset = 0f;
		linebreak = false;
		hasImage = false;
		
		maxX = drawPoint.x + width;
	}
	
	public bool addWord(BBLayoutWord word) {
		if (linebreak) {
			return false;
		}
	
		float wordWidth = word.wordWidth();
		
		if (!canISqueezeItIn(wordWidth)) {
			return false;
		}
		
		word.gameObject.transform.localPosition = insertionPoint;
		words.Add(word);
		totalWordWidth += wordWidth;
		// Each item moves the insertion point by its width plus one space, so after the last word
		// insertionPoint.x is one space past the text.
		insertionPoint.x += wordWidth + spaceWidth;
		return true;
	}

	public void layout() {
		if (wordCompressFactor < 1f) {
			foreach (MonoBehaviour word in words) {
				word.SendMessage("compress",wordCompressFactor,SendMessageOptions.DontRequireReceiver);
			}
		}
		
		if (textAlignment == BBTextAlignment.LEFT) {
			return;
		}
		
		if (textAlignment == BBTextAlignment.CENTER) {
			layoutCenterAlign();
			return;
		}
		
		if (textAlignment == BBTextAlignment.JUSTIFY) {
			layoutJustify();
			return;
		}
		
	}

	public void layoutCenterAlign() {
		// The free room is maxX minus the insertion x, minus that trailing space, then halved. For
		// example, maxX 500, insertion 402 and space 2 give a 48-unit shift.
		float offset = maxX - insertionPoint.x;
		offset -= spaceWidth;
		offset /= 2f;
		
		
		Vector3 nextPosition;
		foreach (MonoBehaviour word in words) {
			nextPosition = word.gameObject.transform.localPosition;
			nextPosition.x += offset;
			word.gameObject.transform.localPosition = nextPosition;
		}
	}
	
	public void layoutLeftAlign() {
		float spaceAvailable = width - (totalWordWidth * wordCompressFactor);
		float spaceBetweenWords = spaceAvailable/(words.Count - 1);

		if (spaceBetweenWords >= uglySpaceThreshold) {
			wordCompressFactor = 1.1f;
			spaceAvailable = width - (totalWordWidth * wordCompressFactor);
			spaceBetweenWords = spaceAvailable/(words.Count - 1);
			
			foreach (MonoBehaviour word in words) {
				word.SendMessage("compress",wordCompressFactor,SendMessageOptions.DontRequireReceiver);
			}
		}
		
		Vector3 nextPosition = drawPoint;
		
		foreach (MonoBehaviour word in words) {
			if (word.GetType() == typeof(BBLayoutWord)) {
				word.gameObject.transform.localPosition = nextPosition;
				nextPosition.x += word.gameObject.renderer.bounds.size.x + spaceBetweenWords;
			}
			else if (word.GetType() == typeof(BBLayoutImage)) {
				BBLayoutImage buttonImage = word as BBLayoutImage;
				float pixelWidth = buttonImage.pixelWidth();
				
				word.gameObject.transform.localPosition = nextPosition + imageOffset(buttonImage);
				nextPosition.x += pixelWidth + spaceBetweenWords;
			}
		}
	}
	
	public void layoutJustify() {
		// A line ended by an explicit break keeps its left positions unless it was squeezed.
		if (linebreak && wordCompressFactor >= 1f) {
			return;
		}
		
		float spaceAvailable = width - (totalWordWidth * wordCompressFactor);
		
		// A squeezed line that holds an image may spread across width plus the overline threshold.
		if (hasImage && wordCompressFactor < 1f) {
			spaceAvailable = width + imageOverlineThreshold - (totalWordWidth * wordCompressFactor);
		}
		
		// The leftover width is shared among words.Count-1 gaps. For example, width 300 with 270
		// of items and four items gives gaps of 10.
		float spaceBetweenWords = spaceAvailable/(words.Count - 1);

		// When the gaps reach uglySpaceThreshold, factor 1.1 is sent to every item and the gaps
		// are recomputed. Placement below reads the renderer bounds after that message.
		if (spaceBetweenWords >= uglySpaceThreshold) {
			wordCompressFactor = 1.1f;
			spaceAvailable = width - (totalWordWidth * wordCompressFactor);
			spaceBetweenWords = spaceAvailable/(words.Count - 1);
			
			foreach (MonoBehaviour word in words) {
				word.SendMessage("compress",wordCompressFactor,SendMessageOptions.DontRequireReceiver);
			}
		}
		
		Vector3 nextPosition = drawPoint;
		
		// Round the position to an even pixel.
		float unitMultiplier = BBOrientationController.screenHeight/768f;
		float newY = nextPosition.y;
		float offsetY = newY + 384f;
		offsetY = offsetY/unitMultiplier;
		float roundY = Mathf.RoundToInt(offsetY) * unitMultiplier;
		nextPosition.y = roundY - 384f;
		
		
		
		foreach (MonoBehaviour word in words) {
			if (word.GetType() == typeof(BBLayoutWord)) {
				word.gameObject.transform.localPosition = nextPosition;
				nextPosition.x += word.gameObject.renderer.bounds.size.x + spaceBetweenWords;
			}
			else if (word.GetType() == typeof(BBLayoutImage)) {
				BBLayoutImage buttonImage = word as BBLayoutImage;
				float pixelWidth = buttonImage.pixelWidth();

				word.gameObject.transform.localPosition = nextPosition + imageOffset(buttonImage);
				nextPosition.x += pixelWidth + spaceBetweenWords;
			}
		}
	}
	
	public void addIndent(int indentWidth) {
		drawPoint.x += indentWidth;
		insertionPoint.x += indentWidth;
		maxX -= indentWidth;
		
		width -= indentWidth;
	}
	
	
	/// <summary>
	/// Raises the image by a quarter of its sprite height and applies any -5 x shift chosen by
	/// willImageFit.
	/// </summary>
	public Vector3 imageOffset(BBLayoutImage image) {
		Vector3 toReturn = Vector3.zero;
		
		UIImageButton button = image.gameObject.GetComponent<UIImageButton>();
		UISprite spriteImage = button.target;

		toReturn.y += spriteImage.transform.localScale.y/4;
		toReturn.x += squeezyImageXOffset;
		
		return toReturn;
		
	}
	
	public bool addButtonView(BBLayoutImage subview, BBLayoutWord word) {
		if (linebreak) {
			return false;
		}

		UIImageButton button = subview.gameObject.GetComponent<UIImageButton>();
		UISprite spriteImage = button.target;
		float imageWidth = spriteImage.transform.localScale.x;
		
		float wordWidth = word.wordWidth();
		
		if (!willImageFit(wordWidth,imageWidth)) {
			return false;
		}
		
		// The word goes in first and its trailing space is then taken back, so the image sits
		// right against the word.
		if (!addWord(word)) {
			return false;
		}
		insertionPoint.x -= spaceWidth;
		
		subview.gameObject.transform.localPosition = insertionPoint + imageOffset(subview);
		
		subview.gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
		
		words.Add(subview);
		totalWordWidth += imageWidth;
		insertionPoint.x += imageWidth + spaceWidth;
		hasImage = true;
		return true;
	}

	/// <summary>
	/// Tries four tests in order: a plain fit, a fit within the compressible-space slack, then the
	/// total planned width at 99% and at 98%. The last three set wordCompressFactor. For example,
	/// with insertion 490, maxX 500 and five items, a 14-wide word overruns by 4 but fits inside 6
	/// units of slack.
	/// </summary>
	public bool canISqueezeItIn(float wordWidth) {
		if (wordWidth + insertionPoint.x <= maxX) {
			// Great, it fits: do nothing
			return true;
		}
		
		float totalSpaces = words.Count * spaceWidth * spaceWidthCompressionMax;
		
		if (wordWidth + insertionPoint.x <= maxX + totalSpaces) {
			// We can squeeze it in by compressing the spaces
			wordCompressFactor = 0.99f;
			return true;
		}
		
		float plannedWidth = wordWidth + totalWordWidth + totalSpaces;
		
		if ((plannedWidth*0.99f) < width) {
			// Just set the compress to 99 and it'll fit perfectly
			wordCompressFactor = 0.99f;
			return true;
		}

		if ((plannedWidth*0.98f) < width) {
			wordCompressFactor = 0.98f;
			return true;
		}


		
		return false;
	}
	
	/// <summary>
	/// Works like canISqueezeItIn for a word plus an image and allows the overline threshold. As a
	/// last resort it trims 5 units and shifts the image 5 to the left.
	/// </summary>
	public bool willImageFit(float wordWidth, float imageWidth) {
		float totalSpaces = words.Count * spaceWidth * spaceWidthCompressionMax;
		
		if (imageWidth + wordWidth + insertionPoint.x <= maxX + totalSpaces) {
			return true;
		}
		
		float plannedWidth = wordWidth + totalWordWidth + totalSpaces + imageWidth;
		
		if ((plannedWidth*0.99f) <= width + imageOverlineThreshold) {
			wordCompressFactor = 0.99f;
			return true;
		}
		
		plannedWidth = wordWidth + totalWordWidth + totalSpaces + imageWidth - 5;
		
		if ((plannedWidth*0.99f) <= width + imageOverlineThreshold) {
			wordCompressFactor = 0.99f;
			squeezyImageXOffset = -5;
			return true;
		}
		
		return false;
	}
}
