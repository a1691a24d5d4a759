using UnityEngine;

public class BBGUIRawJSONView : MonoBehaviour {
	
	public BBGUISectionEditor editor;
	public float left = 10;
	public float height = 400;
	
	Vector2 scrollViewVector = Vector2.zero;
	
	/// <summary>
	/// Shows the editor's raw JSON in a scrolling text area. The returned text is not stored, so
	/// typing does not change the JSON.
	/// </summary>
	void OnGUI () {
		BBGUIController.setSkin();
		float winWidth = Screen.width;
		
		// Anchored to the bottom of the screen, `height` tall, with a 10 px margin on the right
		// and bottom.
		Rect scrollRect = new Rect(left,Screen.height-height,winWidth-left-10,height-10);
		Rect viewRect = scrollRect;
		
		string rawJSON = editor.rawJSON();
		
		//Make it wider just enough to fit the resizing scroll arrow. Otherwise
		// the text box will scroll left-right just a bit.
		viewRect.width	-= 20;
		//Figure out how tall the text box will be and make the view port that height
		viewRect.height = GUI.skin.textArea.CalcHeight(new GUIContent(rawJSON),viewRect.width);

		scrollViewVector = GUI.BeginScrollView(scrollRect,scrollViewVector,viewRect);
		
		GUI.TextArea(viewRect,rawJSON);
		
		GUI.EndScrollView();
	}
}
