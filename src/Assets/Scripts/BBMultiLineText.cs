/*
 * Word-wraps a TextMesh to a fixed width and shrinks its character size until the wrapped block
 * fits maxHeight. It then sets centre or left alignment, depending on the popupTextAlignment
 * config value. setWrappedText can be used on any TextMesh. A gizmo shows the wrap width in the
 * editor.
 */
using UnityEngine;

public class BBMultiLineText : MonoBehaviour
{
    private TextMesh theMesh;
    public int width;
	public int maxHeight = 5000;
	
	/// <summary>
	/// Same guide as the auto-size label: a width-by-30 box, shifted half the width for left or
	/// right anchors.
	/// </summary>
	void OnDrawGizmos () {
		
		float adjustment = 0;
		
		if (theMesh == null) {
			theMesh = (TextMesh)GetComponent(typeof(TextMesh));
		}
		
		if (theMesh.anchor == TextAnchor.MiddleLeft) {
			adjustment = width / 2f;
		}
		
		if (theMesh.anchor == TextAnchor.MiddleRight) {
			adjustment = -width / 2f;
		}
		
		Gizmos.color = new Color (1, 1, 0, 0.25f);
		Vector3 size = new Vector3 (10, 10, 1);
		
		size.y = 30;
		size.x = width;
		
		Vector3 center = transform.position;
		center.x += adjustment;
		
		Gizmos.DrawCube (center, size);
		
		Gizmos.color = new Color (1, 0, 1, 0.25f);
		Gizmos.DrawWireCube (center, size);
		size.x -= 5;
		size.y -= 5;
		
		
		Gizmos.DrawWireCube (center, size);
		
	}
	
	public void setMaxContentHeight(int h){
		maxHeight = h;
	}

    public void setContent (string newContent) {
		
        if (theMesh == null) {
            theMesh = (TextMesh)GetComponent(typeof(TextMesh));
        }
		
        BBFontController.setLabelFont(theMesh);

        // Each shrink step rewraps from scratch, because smaller characters let more words fit on
        // each line.
        BBMultiLineText.setWrappedText (newContent, theMesh, width);
		
        // Lowers characterSize by 0.05 per pass until the rendered height is at most maxHeight.
        while (theMesh.renderer.bounds.size.y > maxHeight) {
            print ("character size " + theMesh.characterSize);
            theMesh.characterSize -= 0.05f;
            BBMultiLineText.setWrappedText (newContent, theMesh, width);
        }
		
        theMesh.alignment = TextAlignment.Center;
		
		string alignmentStr = BBConfigManager.instance.stringForKey("popupTextAlignment");
		// Only the exact string "left" changes the alignment; any other value keeps Center.
		if(alignmentStr == "left"){
			theMesh.alignment = TextAlignment.Left;
		}
    }
	
	/// <summary>
	/// Truncates the rendered height to an int.
	/// </summary>
	public int meshHeight(){
		return (int)theMesh.renderer.bounds.size.y;
	}
	

    /// <summary>
    /// Adds space-separated words one at a time. When the mesh becomes wider than textWidth, the
    /// last word moves to a new line. With width 100, "aa bb" at 80 and "aa bb cc" at 120, the
    /// result is "aa bb\ncc". A single word wider than the width stays unbroken on its own line.
    /// </summary>
    public static void setWrappedText (string details, TextMesh textMesh, int textWidth) {
        // Indexing the string " " gives the space character for Split.
        string[] tokens = details.Split (" "[0]);
        textMesh.text = tokens [0];
        string prevText = textMesh.text;

        for (int i = 1; i < tokens.Length; i++) {
            textMesh.text = textMesh.text + " " + tokens [i];
            // Earlier lines already fit, so the mesh's overall width is set by the line being
            // built.
            if (textMesh.renderer.bounds.size.x > textWidth) {
                textMesh.text = prevText + "\n" + tokens [i];
            }
            prevText = textMesh.text;
        }
    }


}
