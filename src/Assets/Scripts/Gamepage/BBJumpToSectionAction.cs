/*
 * Jumps to the section number typed in a label, and ignores text that is not an integer.
 */
using UnityEngine;

public class BBJumpToSectionAction : MonoBehaviour
{
	public UILabel sectionNumberLabel;
	public BBMasterLayout masterLayout;

	void doTouchUp()
	{
		int number;
		bool hasInt = int.TryParse(sectionNumberLabel.text, out number);
		if(hasInt == false) { return; }

		masterLayout.linkActionTo(number);
	}
}
