using UnityEngine;

/// <summary>
/// Posts the hide-page-buttons notification when clicked.
/// </summary>
public class BBHidePageButtonsAction : MonoBehaviour {
	
	void OnClick()
	{
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
	}
}
