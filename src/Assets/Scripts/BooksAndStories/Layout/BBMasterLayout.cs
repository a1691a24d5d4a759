using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBMasterLayout : MonoBehaviour
{
	// this is the class that governs the automated outer-level layout of the book's sections
	
	public bool modifyCharacter = true;
	public BBGameController		gameController;
	public GameObject			gameControllerPrefab;	//1.1b8
	public GameObject			configControllerPrefab;	//1.1b8
	public BBPageFlipper		pageFlipper;
	
	//text display settings
	public Color			fontColor;
	public Color			headerFontColor;
	public BBMultiPassLayoutSection	layoutSection;	//the object that contains all this page's layout knowledge
	public int				sectionID;
	public int				pageCount;
	private float			fontSize = 0;
	public float			startXOffset;
	
	public BBLayoutLinkManager	linkManager;
	public BBLayoutImageManager	imageManager;
	
	public string			bookName;
	
	// these need to get set in unity
	public float			portraitFontScaleFactor;
	
	public bool				needsReflow = false;
	public bool				reflowingNow = false;
	
	private bool			isForceUpdate = true;
	
	private float			fontScaleFactor = 1.0f;
	
	private List<System.Action> reflowCompletionActions = new List<System.Action>();
	
	private bool		layoutLineNeedsFadeIn = false;
	
	public BBGoBackButton goBackButton;
		
	
	void Start()
	{

		gameController = BBGameController.instance;

		//this gameobject is in charge of links and action regeneration
		linkManager.linkDelegate = this;

		// The book has to be loaded before its imageMeta is read below.
		if (BBGameController.instance.book == null)
		{
			BBGameController.loadMainBook();
		}

		imageManager.imageMeta = gameController.book.imageMeta;		

		// A stored size of 0 means no size has been saved yet. It is seeded from config so that
		// updateFont reads a real value instead of its fallback of 10.
		if (PlayerPrefs.GetFloat("BBFontSize", 0) == 0)
		{
			fontSize = BBConfigManager.instance.floatForKey("unityDefaultFontScale");
			PlayerPrefs.SetFloat("BBFontSize", fontSize);
		}
		
		// Registers for notifications that share their names with the BBUpdateFont and
		// BBSkinDidChange methods of this class.
		BBNotificationServer.instance.addObserver(gameObject, "BBUpdateFont");
		BBNotificationServer.instance.addObserver(gameObject, "BBSkinDidChange");
		
		// reflowNextFrame reads gameController.section, so a section must be loaded before the
		// first reflow is requested.
		if (gameController.section == null)
		{
			gameController.loadCurrentCharacterSection();
		}

		updateFont();
		setSectionNeedsReflow();
	}

	public void BBSkinDidChange()
	{
		// Cached images are dropped so that the next layout fetches them again under the new skin.
		imageManager.clearCache();

		setSectionNeedsReflow();
	}

	//this method forces the beginning of layout calculation at the page level automatically
	// it can be called from the "config file" functionality.
	public void forceUpdate()
	{
		if (!isForceUpdate) {
			isForceUpdate = true;
		}
	}	

	/// <summary>
	/// Handles negative ids that do not change the section. -100, -101 and -102 pick a difficulty,
	/// -900 opens the problem report link if one is configured, and -300 opens the review link. Ids
	/// from -200 down to -299 open the more-books link. Any other id below -1 does nothing.
	/// </summary>
	public void handleSpecialSection(int sectionID) {
		
		if (sectionID == -100) {
			PlayerPrefs.SetString("BBCharacterCreateDifficulty", "DifficultyLevelClassic");
			return;
		}
		if (sectionID == -101) {
			PlayerPrefs.SetString("BBCharacterCreateDifficulty", "DifficultyLevelBookworm");
			return;	
		}
		if (sectionID == -102) {
			PlayerPrefs.SetString("BBCharacterCreateDifficulty", "DifficultyLevelNovice");
			return;	
		}
		
		if (sectionID == -900) {
			string url = BBConfigManager.instance.stringForKey("problemReportLink");
			if (url != null)
				Application.OpenURL(url);
			return;	
		}
		
		if (sectionID == -300) {
			BBConfigManager.openReviewLink();	
			return;
		}
		if (sectionID <= -200 && sectionID > -300) {
			BBConfigManager.openMoreBooksLink();
			return;	
		}
	}

	public void jumpToSection(int sectionID)
	{
		imageManager.clearCache();
		linkActionTo(sectionID);		
	}
	
	// This method deals with section changing via links.
	// It clears the image cache, fades out the lines and turns to the section after a short delay.
	public void linkActionTo(int sectionID)
	{
		imageManager.clearCache();

		BBNotificationServer.instance.postNotification("BBLayoutLineShouldFadeOut");
		// The flag makes the next finished reflow post a fade-in instead of an immediate show.
		layoutLineNeedsFadeIn = true;

		// The 0.25 s delay lets the fade-out play before the section changes.
		BBAnimationHelper.playAfterDelay(this, 0.25f, ()=>{
				turnto(sectionID); 
			});
	}
	
	// rollDidComplete gets called by BBPageFlipper when the turning animation finishes.
	public void rollDidComplete()
	{
		gameController.autoSave();
		reflowWithSection(gameController.section);
		linkManager.refreshLinks();
	}
	
	// turnto does the section changing.
	// After it stores the current section, it checks that it's not a special section.
	// Then it posts the end notifications and calls handleDeath when the book ends.
	// Finally it tells the page flipper to turn the page.
	public void turnto(int sectionID)
	{
		// Read before changeSection, so that the flip direction compares the old id with the new
		// one.
		int currentSection = gameController.section.sectionID;
		
		// specialSections are < -1
		if (sectionID < -1) {
			handleSpecialSection(sectionID);
			reflowWithSection(gameController.section);
			return;
		}
		
		// this method handles the section change
		gameController.changeSection(sectionID);

		// -1 ends the book. changeSection has already been given -1, and no reflow or flip
		// follows.
		if (sectionID == -1) {			

			if (!gameController.nonGameBook){
					BBNotificationServer.instance.postNotification("BBPlayTheEnd");
			}
			else {
					BBNotificationServer.instance.postNotification("BBPlayBoxCheck");
			}
			
			handleDeath();
			return;
		}
		
		reflowWithSection(gameController.section);
		
		// A higher id flips forward. An equal or lower id flips backward.
		if (sectionID > currentSection) {
			pageFlipper.doSectionChangeFlip(true);	
				
		}
		else {
			pageFlipper.doSectionChangeFlip(false);	
		}
		
		// Invoked by method name, so renaming preloadNextSections means changing this string too.
		Invoke("preloadNextSections", 0.5f);
	}
	
	public void handleDeath()
	{
		goToMainMenu();
	}
	
	// methods that need attention
	public void goToMainMenu()
	{
		BBSceneLoadController loaderController = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;

		loaderController.loadLevelInBackground("mainMenu");
	}
	
	//this method checks if we should save and prepares links
	public void preloadNextSections()
	{
		gameController.autoSave();
		linkManager.preloadLinkSections();
	}

	// ------------------------ 

	// begin font size change code segment  
	// provide-private methods for changing the page layout
	
	public void updateFont()
	{
		linkManager.linkScaleFactor = BBOrientationController.instance.aspectScale;

		// Stored size times aspectScale, truncated for the word pool. For example, 12 × 1.3 = 15.6
		// gives 15.
		fontSize = PlayerPrefs.GetFloat("BBFontSize", 10f) * BBOrientationController.instance.aspectScale;
		BBWordPool.instance.fontSize = (int)fontSize;
	}

	// this method gets called after every font size because BBUpdateFont might be called without being accompanied by a reflow
	public void BBUpdateFont() {
		updateFont();
		
		if (gameController != null && gameController.section != null) {
			// Captured before the reflow, then restored afterwards and clamped to the last page.
			// For example, index 5 with a new pageCount of 3 becomes 2.
			int         currentPage = pageFlipper.pageIndex;
			
			// reset the page index to where the player was once the reflow has happened
			reflowCompletionActions.Add(() => { 
				if (currentPage < pageCount) {
					pageFlipper.pageIndex = currentPage;	
				}
				else {
					pageFlipper.pageIndex = pageCount - 1;	
				}
				
				// reset the camera position for this page once the physical re-flow has happened	
				pageFlipper.resetCameraToIndex();
				
				// "notify links that a page reflow has occurred, so that they can update their absolute rect values
				linkManager.notifyLinks();
			} );
	
			// Runs without reapplying configs and without setting needsReflow.
			StartCoroutine(reflowNextFrame(false));
			pageFlipper.updatePageMarker();
		}
	}
	
	/// <summary>
	/// Lowers the stored font size by 1 and schedules itself again 10 s later, so it keeps
	/// shrinking until the Invoke is cancelled.
	/// </summary>
	public void testFont()
	{
		fontSize = PlayerPrefs.GetFloat("BBFontSize", 10f);
		fontSize--;
		PlayerPrefs.SetFloat("BBFontSize", fontSize);
		BBNotificationServer.instance.postNotification("BBUpdateFont");
		Invoke("testFont", 10f);
	}	
	
	public float fullWidth()
	{
		// we only use full screen width, since we don't do any margins
		return BBOrientationController.screenWidth;
	}

	// end font size change code segment  
	// ------------------------ 
	
	// ------------------------ 
	// page reflow code segment
	
	public void setSectionNeedsReflow(System.Action completion)
	{
		// The completion is queued even if a reflow is already pending. It then runs once, at the
		// end of that reflow.
		reflowCompletionActions.Add(completion);
		setSectionNeedsReflow();
	}
	
	//this method is called whenever things change and require a reflow:
	public void setSectionNeedsReflow()
	{
		setSectionNeedsReflow(true);
	}

	public void setSectionNeedsReflow(bool applyConfigs)
	{
		// Several requests made before the coroutine runs collapse into one reflow. The flag is
		// cleared near the end of reflowNextFrame.
		if (needsReflow) {
			return;	
		}
		needsReflow = true;
		StartCoroutine(reflowNextFrame(applyConfigs));
	}
	
	// this method should be called once after the master switch has been updated.  It is coroutined so there are no two-frame update issues
    IEnumerator reflowNextFrame(bool applyConfigs)
    {
		// ensure that this doesn't happen within the same frame
		yield return null;
		

		// do this so that config entries can be evaluated for placements
		if (applyConfigs) {
			gameController.section.applyConfigs();
		}
		
		// This must come before layout, because new lines copy lineHeight and spacing from values
		// set here.
		updateLayoutValues();
		
		sectionID = gameController.section.sectionID;
		
		// layout
		layoutSection.layout(gameController.section);
		
		// determine center point:
		Vector3 startPosition = Vector3.zero;
		
		startPosition.x += startXOffset;
		
		// place all the lines, removing the pool cap as necessary
		layoutSection.placeLines(startPosition);
		
		// get the page count information from this section
		pageCount = layoutSection.pageCount;
		
		// because each landscape "page" has two real pages, we need to divide page count by two
		if (BBOrientationController.instance.isLandscape) {
			// This is a rounding-up halving for two pages per landscape spread. 5 pages give 3.0,
			// so 3. 4 pages give 2.5, so 2.
			float pages = pageCount / 2f + 0.5f;
			pageCount = (int) pages;
		}

		// update the page marker label		
		pageFlipper.updatePageMarker();
		
		// make sure we haven't scrolled off the card		
		if (pageCount >= pageFlipper.pageIndex) {
			pageFlipper.resetCameraToIndex();
		}
		else {
			pageFlipper.pageIndex = pageCount - 1;
			pageFlipper.resetCameraToIndex();
		}
		
		// notify links that the reflow is complete, so that links know how many blank pages there are to the left of the current section
		linkManager.notifyLinks();
		BBNotificationServer.instance.postNotification("BBSectionDidReflow");
		
        foreach (System.Action thingWhatToDo in reflowCompletionActions) {
            thingWhatToDo();
        }
		
        // Each queued completion runs exactly once.
        reflowCompletionActions.Clear();
		
		needsReflow = false;

		BBNotificationServer.instance.postNotification("BBSectionReflowDidFinish");
		
		// let the icons know that they are gone after the section change, and when the reflow finishes
		if (layoutLineNeedsFadeIn) {
			BBNotificationServer.instance.postNotification("BBLayoutLineShouldFadeIn");
			layoutLineNeedsFadeIn = false;
		} else {
			BBNotificationServer.instance.postNotification("BBLayoutLineShouldBeVisible");
		}
	}
	
	
	//this method does not set a bookSection - it uses the section you give it
	public void reflowWithSection(BBSection section)
	{	
		// Lays out gameController.section with configs applied. The argument is not read, and
		// needsReflow is not set.
		StartCoroutine(reflowNextFrame(true));
	}

	private void updateLayoutValues()
	{
		// reset all layout controllers
		if (layoutSection == null) {
			isForceUpdate = true;
			layoutSection = new BBMultiPassLayoutSection();
		}
		
		// scale the positions of the page by the scaleFactor.  values here are initially retrieved from Config
		BBLinePool.instance.lineHeight = BBWordPool.instance.fontSize * BBLinePool.instance.lineSpacing * fontScaleFactor;

		// assign the necessary children to the master layout
		layoutSection.linkManager = linkManager;
		layoutSection.imageManager = imageManager;
		
		layoutSection.updateLayoutValues();
		
		// this is the current major fix point for aspect ratio layout, since this is used to flip the pages
		pageFlipper.cameraPageDistance = layoutSection.pageDistance;
	}	

}
