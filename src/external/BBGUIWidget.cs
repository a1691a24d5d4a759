using UnityEngine;

// an immediate-mode GUI widget placed by its own position and size
public class BBGUIWidget : MonoBehaviour {

	public float left = 10;
	public float top = 10;
	public float width = 100;
	public float height = 30;

	public Rect placementRect () {
		return new Rect(left, top, width, height);
	}
}
