/*
 * Unless the screen is wider than it is tall, places the section header on the title header's spot
 * and swaps which of the two is visible, after a short delay, each time BBToggleHeader is posted.
 * In landscape the object destroys itself.
 */
using UnityEngine;

public class BBPortraitHeader : MonoBehaviour
{
	public BBConfigTextMesh titleHeader;
	public TextMesh sectionHeader;
	public float invokeDelay = 0.17f;

	void Start()
	{
		if(BBGameScreen.Height() < BBGameScreen.Width())
		{
			Destroy(this.gameObject);
			return;
		}
		this.sectionHeader.transform.position = titleHeader.transform.position;
		this.titleHeader.gameObject.SetActive(false);

		BBNotificationServer.instance.addObserver(this.gameObject, "BBToggleHeader");
	}

	void toggle()
	{
		if(titleHeader.gameObject.activeSelf)
		{
			titleHeader.gameObject.SetActive(false);
			this.sectionHeader.gameObject.SetActive(true);
		}
		else
		{
			titleHeader.gameObject.SetActive(true);
			this.sectionHeader.gameObject.SetActive(false);
		}
	}

	void BBToggleHeader()
	{
		// Invoke calls toggle by name, so renaming that method breaks the toggle.
		Invoke("toggle", this.invokeDelay);
	}
}
