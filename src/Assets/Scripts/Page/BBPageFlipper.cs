/*
 * Pages through a laid-out section by sliding the page camera cameraPageDistance per page from the
 * position it had at Start, animating each move with the overlay playhead. It registers for the
 * BBFlipForward and BBFlipBackward notifications. isFlipping blocks further flips until the
 * animation's completion callback clears it. pageIndex is zero-based while the marker shows it
 * one-based, and both the marker update and the camera reset clamp pageIndex to the layout's page
 * count.
 */
using UnityEngine;

public class BBPageFlipper : MonoBehaviour
{
	public float cameraPageDistance;
	public BBPageFlipPlayhead overlayPlayhead;
	public GameObject overlayObject;
	public Camera overlayCamera;
	public Camera pageCamera;
	public BBMasterLayout masterLayout;
	public BBPageMarkerController markerController;
	public int pageIndex = 0;
	public bool isFlipping;

	Vector3 pageZeroPosition;

	void Start()
	{
		BBNotificationServer.instance.addObserver(this.gameObject, "BBFlipForward");
		BBNotificationServer.instance.addObserver(this.gameObject, "BBFlipBackward");

		// Page n's camera x is this x plus n times cameraPageDistance.
		pageZeroPosition = pageCamera.transform.localPosition;

		overlayCamera.enabled = false;

		updatePageMarker();
	}

	public void BBFlipForward()
	{
		if(isFlipping)
			return;

		// On the last page nothing flips, but the marker is still refreshed.
		if(pageIndex < masterLayout.pageCount - 1)
		{
			isFlipping = true;
			doPageFlip(true);
			pageIndex++;
			BBNotificationServer.instance.postNotification("BBToggleHeader");
		}

		updatePageMarker();
	}

	public void BBFlipBackward()
	{
		if(isFlipping)
			return;

		if(pageIndex > 0)
		{
			isFlipping = true;
			doPageFlip(false);
			pageIndex--;
			BBNotificationServer.instance.postNotification("BBToggleHeader");
		}

		updatePageMarker();
	}

	public void updatePageMarker()
	{
		if(markerController == null)
			return;

		// Pulls pageIndex back when the layout has fewer pages: pageCount 3 with pageIndex 5
		// becomes 2, and the camera moves there.
		if(pageIndex >= masterLayout.pageCount && masterLayout.pageCount > 0)
		{
			pageIndex = masterLayout.pageCount - 1;
			resetCameraToIndex();
		}
		
		markerController.markerIndex = pageIndex + 1;
		markerController.pageCount = masterLayout.pageCount;
		markerController.updateMarker();
	}

	public void parkCamera()
	{
		Vector3 farAway = Vector3.zero;
		farAway.y = 5000;
		pageCamera.transform.localPosition = farAway;
	}

	public void resetCameraToIndex()
	{
		// With pageCount 0 the first clamp gives -1 and the second restores 0.
		if(pageIndex >= masterLayout.pageCount)
			pageIndex = masterLayout.pageCount - 1;

		if(pageIndex < 0)
			pageIndex = 0;

		Vector3 position = pageZeroPosition;
		position.x += cameraPageDistance * pageIndex;
		pageCamera.transform.localPosition = position;

		markerController.markerIndex = pageIndex + 1;
		markerController.pageCount = masterLayout.pageCount;
		markerController.updateMarker();
	}
	
	/// <summary>
	/// Jumps to page 0 without animation; a one-page section counts as already being on its last
	/// page.
	/// </summary>
	public void doSectionChangeFlip(bool flipForward)
	{
		pageCamera.transform.localPosition = pageZeroPosition;
		pageIndex = 0;
		
		//update our page number
		updatePageMarker();
		
		if(markerController.markerIndex == markerController.pageCount)
		{
			BBNotificationServer.instance.postNotification("BBLastPageInSectionReached");
		}
	}

	//begin our choreography
	private void doPageFlip(bool flipForward)
	{
		BBNotificationServer.instance.postNotification("BBPageWillFlip");
		BBNotificationServer.instance.postNotification("BBHidePageButtons");

		// The overlay must take the camera position before updatePage shifts it, so that it sits
		// where the page being left was.
		activateOverlay(flipForward);
		updatePage(flipForward);
		doAnimation(flipForward);
	}

	private void activateOverlay(bool flipForward)
	{
		overlayObject.transform.localPosition = pageCamera.transform.localPosition;
		overlayObject.SetActive(true);
		overlayPlayhead.moveToStart(flipForward);
		overlayCamera.enabled = true;
	}

	private void updatePage(bool flipForward)
	{
		Vector3 position = pageCamera.transform.localPosition;
		if(flipForward)
		{
			position.x += cameraPageDistance;
		}
		else
		{
			position.x -= cameraPageDistance;
		}
		pageCamera.transform.localPosition = position;
	}
	
	private void doAnimation(bool forward)
	{
		overlayPlayhead.completionAction = delegate() {
			notifyAnimationDidEnd();
		};
		overlayPlayhead.playFlip();

		BBNotificationServer.instance.postNotification("BBPlayPageFlip");
	}

	/// <summary>
	/// Runs as the playhead's completion action. It notifies links, reports when the last page is
	/// reached, hides the overlay camera and allows the next flip.
	/// </summary>
	private void notifyAnimationDidEnd()
	{
		masterLayout.linkManager.notifyLinks();

		if(markerController.markerIndex == markerController.pageCount)
		{
			BBNotificationServer.instance.postNotification("BBLastPageInSectionReached");
		}

		overlayCamera.enabled = false;
		isFlipping = false;
	}
}
