/*
 * Shows a config string in a TextMesh, shrinking it until it fits maxWidth, and refreshes the text
 * when a BBConfigDidUpdate notification arrives.
 */
using UnityEngine;

public class BBConfigTextMesh : MonoBehaviour {
	
	public string	configKey;
	public	Color	textColor;
	public float	maxWidth;
	
	TextMesh		theMesh;

	void Start () {
		theMesh = GetComponent(typeof(TextMesh)) as TextMesh;
		theMesh.text=BBConfigManager.instance.stringForKey(configKey);
		theMesh.font.material.color=textColor;
		Vector3		scale=transform.localScale;
		// Each pass reduces every scale axis by 0.5 until the rendered width is at most maxWidth.
		while(renderer.bounds.size.x>maxWidth) {
			scale.x-=0.5f;
			scale.y-=0.5f;
			scale.z-=0.5f;
			transform.localScale=scale;
		}
		BBFontController.setLabelFont(theMesh);
		if(BBNotificationServer.instance!=null) {
			BBNotificationServer.instance.addObserver(gameObject,"BBConfigDidUpdate");
		}
	}
	
	public void BBConfigDidUpdate () {
		theMesh.text=BBConfigManager.instance.stringForKey(configKey);
	}
	
	
}
