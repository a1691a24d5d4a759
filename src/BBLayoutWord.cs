/*
 * A TextMesh-backed word whose size is set either through the TextMesh font size for dynamic fonts
 * or through its transform scale for static fonts.
 */
using UnityEngine;

public class BBLayoutWord : BBLayoutItem {
	
	public TextMesh textMesh;
	public bool dropShadow;

	public void cacheMesh() {
		if(textMesh == null) {
			textMesh = GetComponent<TextMesh>();
		}
	}
	
	public void setMeshFont(Font newFont) {
		textMesh.font = newFont;
		renderer.material = newFont.material;
	}
	
	public void setContent(string content) {
		textMesh.text = content;		
	}

	public void setStaticFontSize(float fontSize) {
		transform.localScale = Vector3.one * fontSize;
		textMesh.characterSize = BBFontController.staticFontCharacterSize;
	}

	public void setFontSize(float fontSize) {
		textMesh.characterSize = 10;
		textMesh.fontSize = (int)fontSize;		
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Multiplies the current x scale, so repeated calls compound; a scale of 8 compressed by 0.9
	/// becomes 7.2.
	/// </summary>
	public void compress(float factor) {

		Vector3 temp = transform.localScale;
		temp.x *= factor;
		transform.localScale = temp;
	}
}
