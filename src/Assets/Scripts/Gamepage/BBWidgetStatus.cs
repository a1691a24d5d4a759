/*
 * Writes the life and talent values into a text mesh on updateMe, which BBTabSlider broadcasts. It
 * stops quietly when the controller, the character or the lifeStat item is missing. The mesh and
 * the config labels are looked up once, on the first full update.
 */
using UnityEngine;

public class BBWidgetStatus : MonoBehaviour 
{
	TextMesh theMesh;
	string lifeLabel;
	string skillLabel;

	void updateMe()
	{
		if(BBGameController.instance == null)
		{
			return;
		}
		
		if(BBGameController.instance.character == null)
		{
			return;
		}

		BBInventoryItem lifeStat = BBGameController.instance.character.firstItemOfType("lifeStat");
		if(lifeStat == null)
		{
			return;
		}

		int life = lifeStat.quantity;
		int skill = BBGameController.instance.character.firstItemOfType("talentStat").quantity;

		if(theMesh == null)
		{
			theMesh = (TextMesh)GetComponent(typeof(TextMesh));
			lifeLabel = BBConfigManager.instance.stringForKey("default life") + ": ";
			skillLabel = BBConfigManager.instance.stringForKey("default talent") + ": ";
		}

		// With life 12 and skill 8, this gives the life label and 12, a newline, then the talent
		// label and 8.
		theMesh.text = lifeLabel + life + "\n" + skillLabel + skill;
	}
}
