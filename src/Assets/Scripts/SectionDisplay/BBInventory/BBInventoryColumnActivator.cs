/*
 * Shows or hides this object's children depending on whether the orientation controller is in
 * double-column layout and on which layouts this object is marked for.
 */
using UnityEngine;

public class BBInventoryColumnActivator : MonoBehaviour
{
	public bool showsInDoubleColumn;
	public bool showsInSingleColumn = true;

	private void updateDisplay()
	{
		if(showsInDoubleColumn == true && BBOrientationController.instance.doubleColumn)
		{
			show();
		}
		else if(showsInSingleColumn == true && !BBOrientationController.instance.doubleColumn)
		{
			show();
		}
		else
		{
			hide();
		}
	}

	public void hide()
	{
		this.gameObject.setChildrenActive(false);
	}

	public void show()
	{
		this.gameObject.setChildrenActive(true);
	}
}
