using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A plain C# object holding the line list for one section. BBMasterLayout creates it with new when
/// none is assigned.
/// </summary>
public class BBMultiPassLayoutSection
{
	// properties
	public float	pageDistance;
	public float	columnDistance;
	public float	pageYOffset;
	public float	portraitXOffset;
	public float	minSpace;
	public float	normalSpace;
	
	public GameObject		wordPrefab;
	
	public	float	pageWidth = 400;
	public	float	pageHeight = 400;
	
	// reference to other layout items
	public BBLayoutLinkManager	linkManager;
	public BBLayoutImageManager	imageManager;
	// temp
	
	public Font		normalFont;
	public Font		boldFont;
	public Font		italicFont;
	public Font		currentFont;
	
	public int		pageIndex = 0;
	
	public BBTextAlignment	textAlignment;
	
	public float	lineHeight;
	public float	lineHeightAddition = 0;
	
	private List<BBMultiPassLayoutLine> lines = new List<BBMultiPassLayoutLine>();
	private BBMultiPassLayoutLine		currentLine;
	
	public ArrayList pages = new ArrayList();
	public int pageCount;
	
	private BBLayoutPage pageBreakPage;
	private BBLayoutPage thisPage;
	
	private BBLayoutPage placeholderPage;
	
	private int					hyphenationMinSize = 8;
	
	private bool	secondPass = false;
	public bool		lastTagWasIndent;
	private bool	indentNextContentLine = false;
	private bool	hasPlacedContent = false;
	
	// linked objects
	public BBSection section;				//the section we are currently looking at.
	private bool	filterIsActive;
	private int		tokenIndex;
	
	// textstyle and alignment need to be stored on the instance so we don't have to read key-value storage, which is expensive.
	// currently no other solution
	private BBTextStyle	currentTextStyle;
	private BBTextAlignment currentTextAlignment;
	
	public void prepareLayout(BBSection section)
	{
	}
	
	public void addPlaceholderToEnd()
	{	
	}
	
	public bool layoutNextPage()
	{
		return false;
	}
	
	public void flipPages()
	{
	}
	
	public void parkUnused()
	{
	}
	
	public void updateFontSizes()
	{	
	}
	
	/// <summary>
	/// Earlier lines go back to the pool before the list is cleared. The config value overrides the
	/// hyphenation minimum only when it is above 0. section must already be set, because its id is
	/// used to clear spacers.
	/// </summary>
	private void resetLayout() {		
		BBLinePool.instance.returnItemsToPool(lines);
		BBWordPool.instance.changeFont(BBTextStyle.NORMAL);
		BBLinePool.instance.placeholderPageLeftSide.SetActive(false);
		BBLinePool.instance.placeholderPageRightSide.SetActive(false);
		
		lines.Clear();
		
		secondPass = false;
		int prefMinimum = BBConfigManager.instance.intForKey("page layout hyphenation word size");
		if (prefMinimum > 0) {
			hyphenationMinSize = prefMinimum;	
		}

		indentNextContentLine = false;
		
		hasPlacedContent = false;
		filterIsActive = false;
		tokenIndex = 0;
		
		// reset the position of the new page
		pageIndex = 0;
		pageCount = 1;

		BBSpacerController.instance.clearSpacers(section.sectionID);
	
		// clear the links
		linkManager.clearLinks();
		currentTextAlignment = BBTextAlignment.JUSTIFY;
		
		// Makes sure currentLine exists before the first token arrives.
		getNewLine();
	}
	
	public void layout(BBSection theSection)
	{
		section = theSection;
		
		// prepare all the values to do the layout
		resetLayout();
		
		// flow each token (tag or string or whatever) into the section
		fillLines();
		
		// done with token filling - card is laid out and ready to roll
	}

	//this method is also defined in BBLayoutPage
	public void placeSpacerImage(Vector3 placement)
	{
	}
	
	//do the actual placement of objects within the containers
	public void placeLines(Vector3 startingCenter)
	{
		// Optional pagebreaks are ignored on the first pass. If content overflows while one is
		// available, placement restarts once with secondPass set, and then those breaks are
		// honoured.
		pageCount = 1;
		Vector3 origin = startingCenter;
		origin.y += pageYOffset;	
		origin.x += pageXOffset(0);
		
		float startingY = origin.y;
		
		// initially there is no break
		bool pagebreakAvailableOnThisPage = false;
		bool firstOnPageWithContent = true;
		
		bool pageHasStarted = false;
		
		BBMultiPassLayoutLine lastLineWithContent = null;
		
		foreach (BBMultiPassLayoutLine presentedLine in lines) {
			
			// Once set, this stays true for the rest of the pass. It is not cleared when a new
			// page starts.
			if (presentedLine.optionalPagebreak) {
				pagebreakAvailableOnThisPage = true;
			}

			// A break on the first content line of a page is skipped, so a break never produces an
			// empty page.
			if (!firstOnPageWithContent) {
				
				if (presentedLine.forcePagebreak || (presentedLine.optionalPagebreak && secondPass)) {
				
					// This is the space left below the last placed line. A spacer is drawn only if
					// it is taller than the scaled spacer size.
					float heightRemainingThisPage = BBLinePool.instance.pageHeight - (startingY - origin.y);
					if (heightRemainingThisPage > ((BBSpacerController.instance.spacerSizeY) * BBOrientationController.instance.aspectScale)) {
						Vector3 spacerPosition = origin;
						spacerPosition.z -= 150;
						spacerPosition.x = BBLinePool.instance.lineWidth / 2f;
						spacerPosition.y = (-1) * (heightRemainingThisPage / 2f) - lastLineWithContent.height;
					
						BBSpacerController.instance.showTextureAtPoint(spacerPosition, lastLineWithContent.gameObject);
						// The message reaches a fader on that line only if one exists, because of
						// DontRequireReceiver.
						lastLineWithContent.SendMessage("setChildrenAlpha", 1f, SendMessageOptions.DontRequireReceiver);
					
					}
					
					origin.x = pageXOffset(pageCount) + startingCenter.x;
					origin.y = startingY;
					
					pageCount++;
					firstOnPageWithContent = true;
					pageHasStarted = false;
				}
			}
			
			// Empty lines at the top of a page get no position.
			if (firstOnPageWithContent && !presentedLine.hasAtLeastOneWord && !presentedLine.isImagePlaceholder) {
				// do not display lines with no words. this prevents returning blank lines to the pool
			}
			else {
				firstOnPageWithContent = false;
				
				// move the cursor down and place the line's words first, than move the cursor forward
				float nextY = origin.y - presentedLine.height;
				// -1 * BBLinePool.instance.pageHeight is the last bit of the physical page in 3d space
					
				if (nextY < (startingY - BBLinePool.instance.pageHeight)) {
					// turn the page
						
					// this is the case where we're on the right hand side of a card
					bool turnPage = true;
					// In landscape an odd pageCount means the current column has an even index,
					// which is the left column. Spilling into the right column of the same spread
					// does not trigger the second pass.
					if (BBOrientationController.instance.isLandscape && pageCount % 2 == 1) {
						turnPage = false;
					}
						
					// secondPass is set before the recursive call, so the restart happens at most
					// once per layout.
					if (pagebreakAvailableOnThisPage && !secondPass && turnPage) {
						secondPass = true;
						placeLines(startingCenter);
					
						// exit this loop
						return;
					}
					else {
						// otherwise, just go ahead and move to the next page
						origin.x = pageXOffset(pageCount) + startingCenter.x;
						origin.y = startingY;
					
						pageCount++;		
						firstOnPageWithContent = true;
						pageHasStarted = false;
					}
				}					
				
				presentedLine.roundToPosition(origin);
				
				// on one-page one-column "book" sections, produce a rectangular bit of blank paper at the end of the card
				if (presentedLine.hasAtLeastOneWord || presentedLine.isImagePlaceholder) {
					pageHasStarted = true;
				}
				
				//cache our first pass variables, since after we align words they are no longer usable
				if (presentedLine.hasAtLeastOneWord || presentedLine.isImagePlaceholder) {
						
					// move origin down the height of the inset, and then add the standard spacing between lines too
					origin.y -= presentedLine.height + (lineHeight / 2f);

					presentedLine.alignWords();
				}
				else {
					origin.y -= (lineHeight / 2f);
				}
				
				lastLineWithContent = presentedLine;
			}
		}
		
		// if this is the case, then we only actually laid out one-half the capacity of this set of pages.  finish by allowing the last half-page for rendering.
		if (!pageHasStarted) {
			pageCount -= 1;
		}
		else {
			// add a spacer for all those last lines after the page break
			float spacerHeight = BBLinePool.instance.pageHeight - (startingY - origin.y - lastLineWithContent.height);
			float requiredHeight = (BBSpacerController.instance.spacerSizeY) * BBOrientationController.instance.aspectScale;
			
			if (lastLineWithContent != null && spacerHeight > requiredHeight) {
				Vector3 spacerPosition = origin;
				spacerPosition.z -= 100;
				spacerPosition.x = BBLinePool.instance.lineWidth / 2f;
				spacerPosition.y = (-1) * (spacerHeight / 2f) - lastLineWithContent.height;
				
				BBSpacerController.instance.showTextureAtPoint(spacerPosition, lastLineWithContent.gameObject);
				lastLineWithContent.SendMessage("setChildrenAlpha", 1f, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// The placeholder pages below are only used in landscape.
		if (!BBOrientationController.instance.isLandscape) {
			return;	
		}
		
		// if there is only one long page, move the card within its frame so they align as if there's a left and right side to the card
		// if there are multiple pages, don't touch the final blank page
		if (pageCount == 1 && BBOrientationController.instance.isLandscape) {
			Vector3 newLocation = Vector3.zero;
			
			float xOffset = pageXOffset(1) + startingCenter.x;
			
			
			foreach (BBMultiPassLayoutLine presentedLine in lines) {
				newLocation = presentedLine.gameObject.transform.localPosition;
				newLocation.x = xOffset;
				presentedLine.roundToPosition(newLocation);
			}
			
			addBlankPageImage(pageXOffset(0) + startingCenter.x, BBLinePool.instance.placeholderPageLeftSide);
		}
		else {
			// An odd count leaves the right column of the last spread empty, so it gets the blank
			// placeholder.
			if (pageCount % 2 == 1) {
				addBlankPageImage(pageXOffset(pageCount) + startingCenter.x, BBLinePool.instance.placeholderPageRightSide);
			}
		}
	}
	
	private void addBlankPageImage(float xOffset, GameObject placeholder)
	{
		Vector3 placeholderPosition = Vector3.zero;
		placeholderPosition.x = xOffset + BBLinePool.instance.lineWidth / 2f;
		
		placeholder.transform.localPosition = placeholderPosition;
		placeholder.SetActive(true);		
	}
	
	/// <summary>
	/// In landscape, index / 2 picks the spread, and an even or odd index picks the left or right
	/// column. For example, index 3 with pageDistance 2048 and columnDistance 300 gives 2348. In
	/// portrait the offset is pageDistance × index + portraitXOffset. Half a lineWidth is then
	/// subtracted so that the result is the line's left edge.
	/// </summary>
	private float pageXOffset(int index)
	{
		float offset = 0;
		
		if (BBOrientationController.instance.isLandscape) {
			if (index % 2 == 0) {
				offset += pageDistance * (index / 2);
				offset -= columnDistance;
			}
			else {
				offset += pageDistance * (index / 2);
				offset += columnDistance;
			}

		}
		else {
			offset += (pageDistance * index) + portraitXOffset;
		}
		
		offset -= BBLinePool.instance.lineWidth / 2;
		
		return offset;
	}
	
	private void fillLines()
	{
		// tokenIndex is a field and is reset in resetLayout.
		while (tokenIndex < section.tokenList.Count) {
			addTokenToLine(section.tokenList[tokenIndex]);
			tokenIndex++;
		}
	}
	
	private void addTokenToLine(object token)
	{
		// Tags are always processed, so a filter tag can switch filtering off again. Strings and
		// links are dropped while a filter is active.
		if (token is Hashtable) {
			handleTag(token as Hashtable);
		}
		else {
			if (filterIsActive) {
				return;
			}
		}
		
		if (token is string) {
			handleString(token as string);
		}
		if (token is BBStoryLink) {
			handleLink(token as BBStoryLink);
		}
	}
	
	private void getNewLine() {
		currentLine = BBLinePool.instance.nextAvailableLine();
		currentLine.gameObject.SetActive(true);
		
		// resetLine sets alignment to JUSTIFY, so the stored alignment and height are applied
		// after it. width is not assigned here, so openSpace comes from the pooled line's existing
		// width.
		currentLine.resetLine();
		currentLine.alignment = currentTextAlignment;
		currentLine.height = lineHeight;
		
		currentLine.minSpace = minSpace;
		currentLine.normalSpace = normalSpace;
		
		lines.Add(currentLine);
	}

	// if / unless
	// plain
	// parabreak, pagebreak, linebreak
	// underline / italics
	// align = right/center/left

	public void handleTag(Hashtable tag)
	{
		string tagType = tag["type"] as string;
		
		// Filter tags are checked before the filter test, so that they are still seen while
		// filtering.
		if (tagType == "filter") {
			handleFilter(tag);
			return;
		}
		
		// all other tag types are halted by filtering
		if (filterIsActive) {
			return;
		}
		
		if ( tagType == "clearline") {
			handleClearline();
			return;
		}
		if ( tagType == "parabreak") {
			handleParabreak();
			return;
		}
		if ( tagType == "pagebreak") {
			handlePagebreak();
			return;
		}
		if ( tagType == "image") {
			handleImage(tag["value"] as string);
			return;
		}		
		if ( tagType == "forcePagebreak") {
			handleForcePagebreak();
			return;
		}
		if ( tagType == "linebreak") {
			handleLinebreak();
			return;
		}
		if ( tagType == "indent") {
			handleIndent();
			return;
		}
		if ( tagType == "align") {
			handleAlign(tag["value"] as string);
			return;
		}
		if ( tagType == "font") {
			handleFont(tag["value"] as string);
			return;
		}
	}
	
	
	public void handleFilter(Hashtable tag)
	{
		filterIsActive = BBConfigManager.checkFilter(tag);
	}
	
	
	public void handleString(string word)
	{
		// handle standard words
		if (!currentLine.addWord(word)) {			
			// if the word can't fit on the line, check if there's a special hyphenation character with information in the config
			if (!handleSpecialWord(word)) {
			
				getNewLine();
				currentLine.addWord(word);
			}
		}
		
		// if this line is indent, add an indent after the word
		if (indentNextContentLine) {
			// The fixed 30-unit indent applies to whichever line received the word.
			currentLine.addIndent(30);
			indentNextContentLine = false;
		}
		
		hasPlacedContent = true;
	}
	
	private bool handleSpecialWord(string word)
	{
		// Words without "-" that are shorter than hyphenationMinSize (8 by default) are never
		// split.
		if (!word.Contains("-") && (word.Length < hyphenationMinSize)) {
			return false;
		}
		string[] parts;
		
		// check for the special character
		parts = word.Split(new char[] { "-"[0] });
		
		string firstPart = String.Empty;
		string secondPart = String.Empty;
		
		// check if there's no special character (many other special words have no character, don't break these
		if (parts.Length < 2) {
			// A word without a hyphen can have a split pattern in config under "hyphen:" plus the
			// word.
			string hyphenationString = BBConfigManager.instance.stringForKey("hyphen:" + word);
			
			if (hyphenationString == null) {
				// try to break the word and inject a hyphen
				return tryToHyphenate(word);
			}

			parts = hyphenationString.Split(new char[] { "-"[0] });
		}
		
		// The first piece keeps a trailing hyphen and the rest is joined again. For example,
		// "well-to-do" gives "well-" and "to-do".
		firstPart = parts[0] + "-";
		// add the hyphen now
		secondPart = parts[1];
		
		for (int i = 2; i < parts.Length; i++) {
			secondPart += "-" + parts[i];	
		}

		// this is the standard placement of partial words
		// check if the first half fits with a hyphen
		if (!currentLine.addWord(firstPart)) {	
			// if it doesn't, move to the next line
			return false;
		}
		
		// if it does, abandon the firstpart, start a new line, put both parts there
		getNewLine();
		currentLine.addWord(secondPart);
		return true;
	}
	
	private bool tryToHyphenate(string word)
	{
		string firstPart = string.Empty;
		string secondPart = string.Empty;
		
		// check for forced places to hyphenate
		
		int desiredPlacement = word.Length / 2;
		
		if (word.EndsWith("ing")) {
			desiredPlacement = word.Length - 3;
		}
		
		if (word.EndsWith("less")) {
			desiredPlacement = word.Length - 4;
		}
		
		firstPart = word.Substring(0, desiredPlacement) + "-";
		secondPart = word.Substring(desiredPlacement, word.Length - desiredPlacement);

		// this is the standard placement of partial words
		// check if the first half fits with a hyphen
		if (!currentLine.addWord(firstPart)) {	
			// if it doesn't, move to the next line
			return false;
		}
		
		// if it does, abandon the firstpart, start a new line, put both parts there
		getNewLine();
		currentLine.addWord(secondPart);
		return true;
	}
	
	/// <summary>
	/// Only values that are recognised change the alignment. A line that already has words keeps
	/// its own alignment.
	/// </summary>
	public void handleAlign(string alignment)
	{
		if (alignment == "center") {
			currentTextAlignment = BBTextAlignment.CENTER;
		}
		if (alignment == "left") {
			currentTextAlignment = BBTextAlignment.LEFT;
		}
		if (alignment == "justify") {
			currentTextAlignment = BBTextAlignment.JUSTIFY;			
		}
		
		// don't effect the current line, which is already in operation and cached
		if (currentLine.hasAtLeastOneWord) {
			return;
		}
		
		currentLine.alignment = currentTextAlignment;		
	}
	
	public void handleFont(string style)
	{
		if (style == "bold") {
			BBWordPool.instance.changeFont(BBTextStyle.BOLD);
			return;
		}
		if (style == "normal") {
			BBWordPool.instance.changeFont(BBTextStyle.NORMAL);
			return;
		}
		if (style == "italic") {
			BBWordPool.instance.changeFont(BBTextStyle.ITALIC);
			return;
		}
	}
	
	public void handleImage(string name)
	{		
		BBInlineImage image = imageManager.imageWithName(name);

		BBAchievementController.instance.gainAchievementWithImage(name);

		// True only before any content in the section, not at the start of each later page.
		bool firstOnPage = !hasPlacedContent;
		// An image cannot share a line with words, so it falls back to a fresh line.
		if (!currentLine.attachImage(image, firstOnPage)) {
			getNewLine();
			currentLine.attachImage(image, firstOnPage);
		}
		
		hasPlacedContent = true;
	}

	public void handleLinebreak()
	{
		getNewLine();
		indentNextContentLine = false;
	}
	
	/// <summary>
	/// Two new lines leave one blank line. Blank lines at a page top are skipped when the lines are
	/// placed.
	/// </summary>
	public void handleClearline()
	{
		getNewLine();
		getNewLine();
		
		indentNextContentLine = false;
	}
	
	public void handleParabreak()
	{
		handleClearline();
		handleIndent();
	}

	public void handleIndent()
	{
		indentNextContentLine = true;
	}
	
	/// <summary>
	/// Marks a new line as a break point, which placeLines uses only on its second pass.
	/// </summary>
	public void handlePagebreak()
	{
		getNewLine();
		currentLine.optionalPagebreak = true;
	}
	
	public void handleForcePagebreak()
	{
		getNewLine();
		currentLine.forcePagebreak = true;
	}

	public void handleLink(BBStoryLink link)
	{
		BBWordPool.instance.changeFont(BBTextStyle.BOLD);
		int linkWordCount = link.linkWords.Count;
		int i = 0;
		
		// all but the last word should be placed normally
		for (i = 0; i < linkWordCount - 1; i++){
			handleString(link.linkWords[i] as string);
		}
		
		BBLayoutImage linkImage = linkManager.buttonForStorylink(link);
		
		if (!currentLine.addWordAndImage(link.linkWords[i] as string, linkImage)) {
			getNewLine();
			currentLine.addWordAndImage(link.linkWords[i] as string, linkImage);
		}
		
		BBWordPool.instance.changeFont(BBTextStyle.NORMAL);
	}
	
	/// <summary>
	/// Landscape columns each take half the screen width minus both margins. For example, 2048 wide
	/// with margins of 0.05 and 0.1 gives 1024 − 51.2 − 102.4 = 870.4.
	/// </summary>
	private void updateLandscapeLayoutValues()
	{
		// get 1 cm from the property list.  do the same for the left and right margins
		float scale = BBOrientationController.screenWidth;	
		float screenHeight = BBOrientationController.screenHeight;	
		
			
		float innerMarginPercent = BBConfigManager.instance.floatForKey("page layout landscape inner margin");
		float outerMarginPercent	= BBConfigManager.instance.floatForKey("page layout landscape outer margin");
		
		float halfScale = scale / 2f;
						
		// calculate 1/20th of a page width in inches for the right hand side
		float innerMargin = halfScale * innerMarginPercent;
		
		// calculate 1/20th of a page width in inches for the left hand side
		float outerMargin	= halfScale * outerMarginPercent;
		
		// determine the physical lineWidth of the lines on this page.
		BBLinePool.instance.lineWidth = halfScale - innerMargin - outerMargin;
		
		// left and right columns are always a half screen apart
		columnDistance = BBLinePool.instance.lineWidth / 2f + (innerMargin);
		
		// pages are allways a full screen apart in landscape mode
		pageDistance = BBOrientationController.screenWidth * 2;
		
		// determine height of pages, same as width of pages for landscape
		float topMarginPercent = BBConfigManager.instance.floatForKey("page layout landscape top margin");
		float bottomMarginPercent = BBConfigManager.instance.floatForKey("page layout landscape bottom margin");
		
		// The page height is the screen height minus the top and bottom fractions. For example,
		// 1536 × 0.85 = 1305.6.
		float pageHeightAdjusted = screenHeight * (1-topMarginPercent-bottomMarginPercent);
			
		BBLinePool.instance.pageHeight = pageHeightAdjusted;

		
		// center is equal to the page width
		pageYOffset = screenHeight / 2 - topMarginPercent * screenHeight;
		
		// Word spacing is stored in config as a fraction of the screen width.
		minSpace = BBConfigManager.instance.floatForKey("page layout landscape min space") * scale;
		normalSpace = BBConfigManager.instance.floatForKey("page layout landscape regular space") * scale;
	}
	
	private void updatePortraitLayoutValues()
	{
		// get 1 cm from the property list.  do the same for the left and right margins
		float scale = BBOrientationController.screenWidth;	
		float screenHeight = BBOrientationController.screenHeight;
		
		float rightMarginPercent = BBConfigManager.instance.floatForKey("page layout portrait right margin");		
		float leftMarginPercent = BBConfigManager.instance.floatForKey("page layout portrait left margin");
		
		// calculate 1/20th of a page width in inches for the right hand side
		float rightMargin		= scale * rightMarginPercent;
		
		// calculate 1/20th of a page width in inches for the left hand side
		float leftMargin	= scale * leftMarginPercent;
		
		// determine the physical lineWidth of the lines on this page.
		BBLinePool.instance.lineWidth = scale - rightMargin - leftMargin;
		
		// pages are allways a full screen apart
		pageDistance = BBOrientationController.screenWidth * 2;
		
		// determine height of pages, same as width of pages
		float topMarginPercent = BBConfigManager.instance.floatForKey("page layout portrait top margin");
		float bottomMarginPercent = BBConfigManager.instance.floatForKey("page layout portrait bottom margin");
		
		float pageHeightAdjusted = screenHeight * (1-topMarginPercent-bottomMarginPercent) ;
		
		BBLinePool.instance.pageHeight = pageHeightAdjusted;

		// center is equal to the page width
		pageYOffset = screenHeight / 2 - topMarginPercent * screenHeight;
		
		minSpace = BBConfigManager.instance.floatForKey("page layout portrait min space") * scale;
		normalSpace = BBConfigManager.instance.floatForKey("page layout portrait regular space") * scale;
		
		// The line centre moves toward the side with the smaller margin. For example, margins of
		// 100 on the left and 50 on the right give +25.
		portraitXOffset = (leftMargin - rightMargin) / 2f;
	}
	
	public void updateLayoutValues()
	{
		// Copied from BBLinePool, so BBMasterLayout must set that value before this runs.
		lineHeight = BBLinePool.instance.lineHeight;
		
		if (BBOrientationController.instance.isLandscape) {
			updateLandscapeLayoutValues();
		}
		else {
			updatePortraitLayoutValues();
		}
		
		normalFont = BBFontController.instance.regularTextFont();
		boldFont = BBFontController.instance.boldTextFont();
		italicFont = BBFontController.instance.italicTextFont();
		
		
		updateFontSizes();
	}
}
