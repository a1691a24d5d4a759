/*
 * Splits a section's token list across as many pages as needed, reusing BBLayoutPage objects kept
 * in pages. prepareLayout rewinds the token and page counters and parks leftover pages.
 * layoutNextPage is then called repeatedly; each call fills one page from tokenIndex until a token
 * does not fit, and returns true while tokens remain. Strings become words, Hashtables are tags
 * for breaks, fonts, alignment, images and filters, and BBStoryLink tokens become buttons. Pages
 * sit in two-page spreads in landscape or in one row in portrait, and unused pages are parked
 * below the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;



public class BBLayoutSection {

	public float pageDistance;
	public float columnDistance;
	public float pageWidth = 400; //how wide are the pages
	
	public GameObject pagePrefab;
	public GameObject placeholderPrefab;
	public GameObject wordPrefab;
	
	public GameObject pageHolder;
	public 	BBLayoutLinkManager linkManager;
	public  BBLayoutImageManager imageManager;
	public Font normalFont;
	public Font boldFont;
	public Font italicFont;
	public Font currentFont;

	public float fontSize;
	public float fontScaleFactor;
	
	public int pageIndex;
	
	public BBTextAlignment textAlignment;

	/// <summary>
	/// Pooled pages; the first pageIndex entries are laid out for the current section.
	/// </summary>
	public ArrayList pages = new ArrayList();
	
	bool boldRequiresDropshadow = false;
	bool bold = false;
	/// <summary>
	/// When set, every pagebreak tag ends the page instead of only being remembered.
	/// </summary>
	bool forceAllPageBreaks;
	public float lineHeight;

	/// <summary>
	/// The page on which a soft pagebreak tag was seen; overflowing that page triggers a
	/// forced-break relayout.
	/// </summary>
	BBLayoutPage pageBreakPage;
	BBLayoutPage thisPage;
	/// <summary>
	/// One shared placeholder instance that is inserted at the start or end as needed.
	/// </summary>
	BBLayoutPage placeholderPage;
	
	public bool lastTagWasIndent;
	
	public BBSection section;
	bool filterIsActive = false;
	/// <summary>
	/// The next token to place; it carries over between layoutNextPage calls.
	/// </summary>
	int tokenIndex = 0;
	
	public BBLayoutPage pageAtIndex(int aPageIndex) {
		return pages[aPageIndex] as BBLayoutPage;
	}
	
	/// <summary>
	/// Counts laid-out pages plus inserted placeholders.
	/// </summary>
	public int pageCount() {
		return pageIndex;
	}
	
	public void insertPlaceholderAtBeginning() {
		insertPlaceholder(0);
	}

	public void addPlaceholderToEnd() {
		insertPlaceholder(pageIndex);
	}

	public void insertPlaceholder(int index) {
		
		
		if(placeholderPage == null) {
			GameObject tempPlaceholderPage = (UnityEngine.Object.Instantiate(placeholderPrefab) as GameObject);
			tempPlaceholderPage.name = "placeholderPage";
			tempPlaceholderPage.transform.parent = pageHolder.transform;
			placeholderPage = tempPlaceholderPage.GetComponent(typeof(BBLayoutPage)) as BBLayoutPage;
		}
		
		pages.Insert(index, placeholderPage);
		
		// The placeholder is positioned at slot pageIndex whatever index it was inserted at.
		positionPageAtIndex(placeholderPage, pageIndex);
		
		pageIndex++;
	}

	public void prepareLayout(BBSection theSection) {
		section = theSection;
		tokenIndex = 0;
		pageIndex = 0;

		// Because pageIndex is already 0, parkUnused parks every page.
		parkUnused();
		BBSpacerController.instance.clearSpacers(section.sectionID);
		pages.Remove(placeholderPage);
		parkPage(placeholderPage);

		forceAllPageBreaks = false;
		
		lastTagWasIndent = false;

		linkManager.clearLinks();

	}
	
	public void flipPages() {
		// With exactly two pages and a placeholder second, the two swap positions, putting the
		// placeholder at slot 0 and the content at slot 1.
		if(pageIndex == 2 && pageAtIndex(1).isPlaceholder) {
			BBSpacerController.instance.clearSpacers(section.sectionID);
			positionPageAtIndex(pageAtIndex(0), 1);
			positionPageAtIndex(pageAtIndex(1), 0);
		}
	}
	
	public void resetPageLayout() {
		pageBreakPage = null;
		textAlignment = BBTextAlignment.JUSTIFY;
		currentFont = normalFont;
		boldRequiresDropshadow = false;
		bold = false;
		
		// boldRequiresDropshadow always ends up true here.
		boldRequiresDropshadow = true;
	}
	
	public bool layoutNextPage() {
		if(tokenIndex == section.tokenList.Count) {
			return false;
		}
		
		forceAllPageBreaks = false;
		resetPageLayout();

		thisPage = nextAvailablePage();
		if(thisPage == null) {
			return false;
		}

		object token;
		bool success = false;
		int pageBeginTokenIndex = tokenIndex;
	
		// An indent tag that ended the previous page is applied at the top of this one.
		if(lastTagWasIndent) {
			thisPage.addIndent();
		}
		
		while(tokenIndex < section.tokenList.Count) {
			lastTagWasIndent = false;
			token = section.tokenList[tokenIndex];
			success = false;
		
			if(token is Hashtable) {
				if(handleTag((Hashtable)token)) {
					success = true;
				}
			} 
			
			// While a filter is active, every token is consumed unplaced; a tag that turns the
			// filter off is consumed in the branch below.
			if(filterIsActive) {
				tokenIndex++;
			} else {
		
				if(token is String) {
					if(thisPage.addWord((String)token)) {
						success = true;
					}
				}
			
				if(token is BBStoryLink) {
					if(handleLink((BBStoryLink)token)) {
						success = true;
					}
				}
			
				if(success) {
					tokenIndex++;
				} else {
					// If this page saw a soft pagebreak, it is rebuilt from its first token with
					// forced breaks. For example, with a pagebreak at token 40 and overflow at 55,
					// the relayout ends the page at token 40. Otherwise the failing token waits
					// for the next page.
					if(pageBreakPage == thisPage) {
						forceAllPageBreaks = true;
						resetPageLayout();
						tokenIndex = pageBeginTokenIndex;
						resetPage(thisPage);
					} else {
						break;
					}
				}
			}
		}
		
		
		// Only the page that exhausts the tokens gets a trailing line break.
		if(tokenIndex >= section.tokenList.Count) {
			thisPage.addLinebreak(); 
		}

		thisPage.layoutLines();
		positionPageAtIndex(thisPage, pageIndex);

		pageIndex ++;
		
		if(tokenIndex < section.tokenList.Count) {
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Grows the pool with a page named by its index, then applies the current section style to the
	/// page.
	/// </summary>
	public BBLayoutPage nextAvailablePage() {

		if(pageIndex == pages.Count) {
			GameObject tempPage = UnityEngine.Object.Instantiate(pagePrefab) as GameObject;		
			tempPage.name = "page_" + pageIndex;
			tempPage.transform.parent = pageHolder.transform;
			BBLayoutPage theNewPage = tempPage.GetComponent(typeof(BBLayoutPage)) as BBLayoutPage;
			theNewPage.pageWidth = pageWidth;
			theNewPage.setup();
			pages.Add(theNewPage);
		}
			
		BBLayoutPage nextPage = pages[pageIndex] as BBLayoutPage;
		
		resetPage(nextPage);

		return nextPage;
	}
	
	public void resetPage(BBLayoutPage thePage) {
		
		thePage.font = currentFont;

		thePage.fontSize = fontSize;
		thePage.fontScaleFactor = fontScaleFactor;
		thePage.dropShadow = false;
		thePage.pageWidth = pageWidth;
		// A drop shadow appears only for bold text while boldRequiresDropshadow is set.
		if(bold) {
			thePage.dropShadow = boldRequiresDropshadow;
		}
		
		thePage.textAlignment = textAlignment;
		
		thePage.clear(lineHeight);

	}
	
	public void positionPageAtIndex(BBLayoutPage thePage, int index) {

		Vector3 placedAt = Vector3.zero;
		
		if(BBOrientationController.instance.isLandscape) {
		
			// With pageDistance 900 and columnDistance 220, indices 0, 1, 2 and 3 land at x =
			// -220, 220, 1580 and 2020. In portrait, each index is 440 further along.
			if(index % 2 == 0) {
				placedAt.x += pageDistance * index; 
				placedAt.x -= columnDistance; 
			} else {
				placedAt.x += pageDistance * (index-1);
				placedAt.x += columnDistance; 
			}
			
		} else {
			placedAt.x += columnDistance * 2 * index; 
		}
		
		thePage.gameObject.transform.localPosition = placedAt;
				
		thePage.pageNumber = index+1;
		// During layoutNextPage this is the count before the current page is added.
		thePage.pageCount = pageIndex;
		
		if(!thePage.isPlaceholder) {
			thePage.addSpacer();
		}
	}

	public void parkUnused() {
		for(int i = pageIndex; i < pages.Count; i++) {
			BBLayoutPage thePage = pages[i] as BBLayoutPage;
			
			parkPage(thePage);
		}
	}
	
	public void parkPage(BBLayoutPage thePage) {
		if(thePage == null) {
			return;
		}
		
		// Parking moves a page 1000 units below the view instead of disabling it.
		thePage.gameObject.transform.localPosition = Vector3.down * 1000f;
	}
	
	/// <summary>
	/// The last entry of linkWords is the button label.
	/// </summary>
	public bool handleLink(BBStoryLink link) {
		
		BBLayoutImage subview = linkManager.buttonForStorylink(link);
		
		string word = link.linkWords[link.linkWords.Count-1] as string;

		return thisPage.addButtonView(subview, word);
	}
	
	/// <summary>
	/// The achievement is granted even when no image comes back, and a missing image counts as
	/// success.
	/// </summary>
	public bool handleImage(Hashtable record) {
		BBInlineImage theImage = imageManager.imageForRecord(record);
		
		BBAchievementController.instance.gainAchievementWithImage(record["value"] as string);

		if(theImage == null) {
			return true;
		}
		
		return thisPage.addImageView(theImage);
	}
	
	/// <summary>
	/// Returning false means the token did not fit or ends the page.
	/// </summary>
	public bool handleTag(Hashtable record) {
		string type = record["type"] as String;
		// Filter tags are evaluated even while a filter is active, so a later filter tag can
		// switch filtering off.
		if(type == "filter") {
			Debug.Log("check filter in layout");
			this.filterIsActive = BBConfigManager.checkFilter(record);
			return true;
		}
		
		if(this.filterIsActive) {
			return true;
		}
		
		if(type == "parabreak") {
			thisPage.addLinebreak();
			thisPage.addClearLine();
			thisPage.addNewLine();
			thisPage.addIndent();
			lastTagWasIndent = true;
			return true;
		}
		if(type == "linebreak") {
			thisPage.addLinebreak();
			return true;
		}
		if(type == "indent") {
			thisPage.addIndent();
			lastTagWasIndent = true;
			return true;
		}
		if(type == "clearline") {
			thisPage.addLinebreak();
			thisPage.addClearLine();
			thisPage.addNewLine();
			return true;
		}
		if(type == "image") {
			return handleImage(record);
		}		
		// Font tags fall through to the final return true.
		if(type == "font") {
			currentFont = normalFont;
			bold = false;
			thisPage.dropShadow = false;
			string value = record["value"] as string;
			if(value == "italic") {
				currentFont = italicFont;
			}
			if(value == "bold") {
				currentFont = boldFont;
				bold = true;
				thisPage.dropShadow = boldRequiresDropshadow;
			}
			thisPage.font = currentFont;
		}
		// Consumes itself and returns false so the page ends after it.
		if(type == "forcePagebreak") {
			tokenIndex++;
			return false;
		}
		// Normally this only remembers the page; under forceAllPageBreaks it ends the page like
		// forcePagebreak.
		if(type == "pagebreak") {
			if(forceAllPageBreaks) {
				tokenIndex++;
				return false;
			} else {
				pageBreakPage = thisPage;
				return true;
			}
		}
		if(type == "align") {
			textAlignment = BBTextAlignment.JUSTIFY;
			string value = record["value"] as string;
			if(value == "left") {
				textAlignment = BBTextAlignment.LEFT;
			}
			if(value == "center") {
				textAlignment = BBTextAlignment.CENTER;
			}
			thisPage.textAlignment = textAlignment;
			return true;
		}

		return true;
	}
	
}
