/*
 * Shows the current section's displayID in a label, left blank for non-game books or IDs below 1,
 * and refreshes whenever BBSectionDidReflow is posted.
 */
using UnityEngine;

public class BBPageNumberDisplay : MonoBehaviour
{
	UILabel myLabel;

	// Use this for initialization
	void Start()
	{
		myLabel = GetComponent<UILabel>();

		BBNotificationServer.instance.addObserver(this.gameObject, "BBSectionDidReflow");
		BBSectionDidReflow();
	}

	void BBSectionDidReflow()
	{
		if(BBGameController.instance.nonGameBook)
			myLabel.text = string.Empty;
		else if(BBGameController.instance.section.displayID < 1)
			myLabel.text = string.Empty;
		else
			myLabel.text = string.Empty + BBGameController.instance.section.displayID;
	}
}
