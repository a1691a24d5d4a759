/*
 * Lays out one page of content by filling pooled line objects with pooled word objects while an
 * insertion point moves down from the top-left corner of a page centred on the transform. setup
 * creates the pools, and clear rewinds them before each layout. The add calls then append content
 * and return false once something no longer fits vertically, and layoutLines finishes by laying
 * out each line in use. Pools are reused through the wordIndex and lineIndex counters and grow one
 * item at a time on demand.
 */
using UnityEngine;
using System.Collections;

public class BBLayoutPage : MonoBehaviour {
	
	public int startTokenIndex;
	public int endTokenIndex;

	public GameObject wordPrefab;
	BBLayoutWord referenceWord;

	public Font font;
	public bool dropShadow = false;
	
	public float pageWidth = 300;
	public float pageHeight = 460;
	public BBTextAlignment textAlignment = BBTextAlignment.JUSTIFY;
	public bool dynamicFonts = true;

	/// <summary>
	/// Pooled lines; only the first lineIndex entries belong to the current layout.
	/// </summary>
	ArrayList lines = new ArrayList();
	/// <summary>
	/// Pooled words; only the first wordIndex entries are in use.
	/// </summary>
	ArrayList words = new ArrayList();
	ArrayList subViews = new ArrayList();

	public float fontSize = 8;
	public float fontScaleFactor = 1.0f;

	float lineHeight;
	/// <summary>
	/// Top-left of the next line in page-local coordinates; y only decreases during a layout.
	/// </summary>
	Vector3 lineInsertion;
	Vector3 lineInsertionStart;
	int lineIndex;
	int wordIndex;
	/// <summary>
	/// Extra spacing that clear adds to every line height.
	/// </summary>
	int lineHeightAddition;

	BBLayoutLine currentLine;
	
	public int pageNumber;
	public int pageCount;

	public bool isPlaceholder;
	
	void OnDrawGizmos() {
		Gizmos.color = new Color(1,0,1,0.25f);
		Gizmos.DrawCube(transform.position, new Vector3(pageWidth,pageHeight,1));
		Gizmos.DrawWireCube(transform.position, new Vector3(pageWidth,pageHeight,1));
		Gizmos.DrawWireCube(transform.position, new Vector3(pageWidth-3,pageHeight-3,1));
	}
	
	void Start() {
		dynamicFonts = false;
		BBNotificationServer.instance.addObserver(gameObject, "BBUpdateFont");
	}
	
	public void setup() {
		for(int i = 0; i < 10; i++) {
			BBLayoutLine line = new BBLayoutLine();
			lines.Add(line);
		}
		
		if(wordPrefab == null) {
			print("NO WORD PREFAB IN LAYOUT PAGE");
			return;
		}
			
		for(int i = 0; i < 20; i++) {
			GameObject tempWord = Instantiate(wordPrefab) as GameObject;		
			tempWord.name = "word " + words.Count;
			tempWord.transform.parent = transform;
			BBLayoutWord theWord = tempWord.GetComponent(typeof(BBLayoutWord)) as BBLayoutWord;
			words.Add(theWord);
		}
		
		lineIndex = 0;
		wordIndex = 0;

		lineHeightAddition = 5;

	}

	/// <summary>
	/// With pageWidth 300 and pageHeight 460 the insertion starts at (-150, 230), and a
	/// newLineHeight of 28 becomes 33.
	/// </summary>
	public void clear(float newLineHeight) {
		lineHeight = newLineHeight;
		lineHeight += lineHeightAddition;
		
		lineInsertion = Vector3.zero;
		lineInsertion.x -= pageWidth/2;
		lineInsertion.y += pageHeight/2;
		
		lineInsertionStart = lineInsertion;
		
		lineIndex = 0;
		wordIndex = 0;
		
		// Takes the first line immediately so currentLine is set after every clear; this leaves
		// lineIndex at 1.
		currentLine = nextAvailableLine();
		
		
		// Hides and empties every pooled word, not only those used last time.
		foreach(BBLayoutWord word in words) {
			word.gameObject.SetActive(false);
			word.textMesh.text = "";
		}
		
		subViews.Clear();
	}
	
	/// <summary>
	/// When every pooled word is taken, one more is instantiated. Dynamic fonts size the word
	/// through the TextMesh and fontScaleFactor, while static fonts size it through the transform
	/// scale.
	/// </summary>
	public BBLayoutWord nextAvailableWord() {
		if(wordIndex == words.Count) {
			GameObject tempWord = Instantiate(wordPrefab) as GameObject;		
			tempWord.name = "word " + words.Count;
			tempWord.transform.parent = transform;
			BBLayoutWord theWord = tempWord.GetComponent(typeof(BBLayoutWord)) as BBLayoutWord;
			words.Add(theWord);
		}
		
		BBLayoutWord word = words[wordIndex++] as BBLayoutWord;
		
		word.gameObject.SetActive(true);
		if(BBFontController.instance.dynamicFonts) {
			word.setFontSize(fontSize);
			word.transform.localScale = Vector3.one * fontScaleFactor;
		} else {
			word.setStaticFontSize(fontSize);
		}
		
		return word;
	}

	public BBLayoutLine nextAvailableLine() {
		if(lineIndex == lines.Count) {
			BBLayoutLine line = new BBLayoutLine();
			lines.Add(line);
		}
			
		BBLayoutLine tempLine = lines[lineIndex] as BBLayoutLine;
		tempLine.width = pageWidth;
		tempLine.clearToPoint(lineInsertion);
		tempLine.textAlignment = textAlignment;
		tempLine.height = lineHeight;
		// Space width is a sixth of the line height, truncated; anything under 5 becomes 6. For
		// example, 33 gives 5 and 24 gives 4, which becomes 6.
		int fontHeightFactor = (int)(lineHeight/6);
		if(fontHeightFactor < 5) {
			fontHeightFactor = 6;
		}
		tempLine.spaceWidth = fontHeightFactor;
		lineIndex ++;
		return tempLine;
	}
	
	/// <summary>
	/// Tries the current line first, then a fresh line. If no line fits, the word is hidden and
	/// false is returned so the caller can carry the token to the next page; its slot stays counted
	/// in wordIndex.
	/// </summary>
	public bool addWord(string content) {
		BBLayoutWord tempWord = nextAvailableWord();

		tempWord.textMesh.text = content;		
		tempWord.textMesh.font = font;
		tempWord.gameObject.renderer.material = font.material;
				
		if(BBFontController.instance.dynamicFonts) {
			if(dropShadow) {
				tempWord.textMesh.fontStyle = FontStyle.Bold;
			} else {
				tempWord.textMesh.fontStyle = FontStyle.Normal;
			}
		}
		tempWord.dropShadow = dropShadow;
		
		if(currentLine.addWord(tempWord)) {
			return true;
		}
		
		
		if(addNewLine() == false) {
			tempWord.gameObject.SetActive(false);
			tempWord.textMesh.text = "";
			return false;
		}
		
		currentLine.addWord(tempWord);
		return true;
	}
	
	public bool addNewLine() {
		// Until a word is placed, breaks do nothing, so a page never opens with blank space.
		if(wordIndex == 0) {
			return true;
		}
	
		// Moves down a line and then needs room for one more full line. With pageHeight 460 and
		// lineHeight 33 this fails once y - 33 < -230.
		lineInsertion.y -= lineHeight;
		if(lineInsertion.y - lineHeight < (pageHeight/-2 )) {
			return false;
		}
		
		currentLine = nextAvailableLine();
		
		return true;
	}
	
	public void layoutLines() {
		addClearLine();

		for(int i = 0; i < lineIndex; i++) {
			BBLayoutLine forLine = (BBLayoutLine)lines[i];
			forLine.layout();
		}
	}

	/// <summary>
	/// emptySpaceHeight is really the height already used, and estimatedEmptyHeight is what remains
	/// below it. The spacer goes at the middle of the remaining space, and it is skipped if that
	/// space is under the configured cutoff.
	/// </summary>
	public void addSpacer() {
		float emptySpaceHeight = lineInsertionStart.y - lineInsertion.y;
		
		float estimatedEmptyHeight = pageHeight - emptySpaceHeight; 			
		
		Vector3 estimatedCenter = Vector3.zero;
		estimatedCenter.y = (pageHeight/2) - emptySpaceHeight;
		
		if(estimatedEmptyHeight < BBConfigManager.instance.floatForKey("unitySpacerPositionCutoff")) {
			return;
		}
		
		Vector3 spacerPosition = estimatedCenter;
		spacerPosition.x = 0;
		spacerPosition.z = 0;
		// With pageHeight 460 and 300 used, 160 remains, so y = 230 - 300 - 80 = -150, midway
		// between -70 and -230.
		spacerPosition.y -= estimatedEmptyHeight/2; 

		
		BBSpacerController.instance.showTextureAtPoint(spacerPosition, gameObject);
	}
		
	public bool addClearLine() {
		if(wordIndex == 0) {
			return true;
		}
				
		// Moves down only a third of a line and opens no new line; the room check is the same as
		// in addNewLine.
		lineInsertion.y -= lineHeight/3;
		if(lineInsertion.y - lineHeight < (pageHeight/-2 )) {
			return false;
		}
				
		return true;
	}
	
	public bool addLinebreak() {
		if(wordIndex == 0) {
			return true;
		}
		
		// Flags the current line rather than starting a new one; callers open the next line
		// themselves.
		currentLine.linebreak = true;
		return true;
	}
	
	public bool addIndent() {
		currentLine.addIndent(30);
		return true;
	}
			

	
	/// <summary>
	/// Uses the same two-attempt pattern as addWord but pairs a button with its label. The button
	/// is recorded in subViews only when it is placed.
	/// </summary>
	public bool addButtonView(BBLayoutImage subview, string word) {
		subview.transform.parent = transform;
		
		BBLayoutWord tempWord = nextAvailableWord();

		tempWord.textMesh.text = word;		
		tempWord.textMesh.font = font;
		tempWord.gameObject.renderer.material = font.material;
		
		if(BBFontController.instance.dynamicFonts) {
			if(dropShadow) {
				tempWord.textMesh.fontStyle = FontStyle.Bold;
			} else {
				tempWord.textMesh.fontStyle = FontStyle.Normal;
			}
		}
		tempWord.dropShadow = dropShadow;
		
		if(currentLine.addButtonView(subview, tempWord)) {
			subViews.Add(subview);
			return true;
		} else {
		
			if(addNewLine() == false) {
				tempWord.gameObject.SetActive(false);
				tempWord.textMesh.text = "";
				return false;
			}
		
			currentLine.addButtonView(subview, tempWord);
			subViews.Add(subview);
			return true;
		}
	}

	/// <summary>
	/// Images sit between lines, horizontally centred, with a configured gap above only when the
	/// page already holds words.
	/// </summary>
	public bool addImageView(BBInlineImage theImage) {
		
		if(wordIndex > 0) {
			lineInsertion.y -= BBConfigManager.instance.floatForKey("imageSpaceAbove");
		}
		
		if(lineInsertion.y - theImage.finalHeight < (pageHeight/-2 )) {
			return false;
		}
		
		float halfPageHeight = pageHeight/2;
		float distanceFromCenter = halfPageHeight - lineInsertion.y;
		
		Vector3 placed = Vector3.zero;
		// This reduces to lineInsertion.y; subtracting half the height then hangs the image just
		// below the insertion point.
		placed.y = halfPageHeight - distanceFromCenter;
		placed.y -= theImage.finalHeight/2;
		
		
		theImage.transform.parent = transform;
		theImage.transform.localPosition = placed;
		theImage.gameObject.SendMessage("placeRemoteCollider", SendMessageOptions.DontRequireReceiver);
		
		// Moves the insertion below the image plus a gap, and resets the current line there so the
		// next word starts under the image.
		lineInsertion.y -= theImage.finalHeight;
		lineInsertion.y -= BBConfigManager.instance.floatForKey("imageSpaceBelow");
		currentLine.clearToPoint(lineInsertion);
		return true;
	
	}
}
