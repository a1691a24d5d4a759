/*
 * Fits a TextMesh's text into a fixed horizontal width by shrinking the object's uniform scale.
 * Awake records the starting x scale as the largest allowed scale. Every content change goes
 * through setContent. setContent applies the shared font and, if set, the colour, writes the text,
 * resets the scale to that maximum, then steps it down until the rendered width fits. In the
 * editor, a gizmo marks the width the text may use.
 */
using UnityEngine;

public class BBAutoSizeText : MonoBehaviour
{

    public TextMesh theMesh;
    public int width;
    /// <summary>
    /// Uniform scale each fit starts from. It is taken from localScale.x in Awake and replaced by
    /// setContentScale.
    /// </summary>
    private float maxScale;

    public bool isHandwritten;
    
    public bool setColor;
    public Color fontColor = Color.white;

    void Awake () {

        if (theMesh == null) {
            theMesh = (TextMesh)gameObject.GetComponent(typeof(TextMesh));
        }

        // Read before refresh, because refresh resets localScale to this value.
        maxScale = transform.localScale.x;
        refresh ();
    }
    
    public float textWidth(){
        return theMesh.renderer.bounds.size.x;
    }
    
    public void setContentScale (float newScale) {
        maxScale = newScale;
        refresh ();
    }

    /// <summary>
    /// Editor-only guide: a translucent yellow box, width by 30 units, with magenta outlines at
    /// full size and 5 units smaller.
    /// </summary>
    void OnDrawGizmos () {

        float adjustment = 0;

        if (theMesh == null) {
            theMesh = (TextMesh)GetComponent(typeof(TextMesh));
        }

        // For left or right anchors the text runs to one side of the pivot, so the box is shifted
        // by half the width; with width 300 and MiddleLeft the centre moves 150 to the right.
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

    public void setContentUppercase (string newContent) {
        setContent(newContent.ToUpper());
    }
    
    public void refresh () {
        setContent (theMesh.text);
    }
    
    public void setContent (string newContent) {

        if (theMesh == null) {
            theMesh = (TextMesh)GetComponent(typeof(TextMesh));
        }
        
        // Font is applied before the text is measured, so the width check uses the final font;
        // without a font controller instance the mesh keeps its current font.
        if(BBFontController.instance != null){
            
            if(isHandwritten){
                BBFontController.setHandwrittenFont(theMesh);
            } else {
                BBFontController.setLabelFont(theMesh);
            }
        }
        
        if(setColor){
            theMesh.renderer.material.color = fontColor;
        }
        
        theMesh.text = newContent;
        // Starting again from the maximum each time lets short text grow back after long text had
        // shrunk it.
        transform.localScale = new Vector3 (maxScale, maxScale, maxScale);

        // Shrinks by 0.1 per pass. If text is 450 wide at scale 3 and width is proportional to
        // scale, ten passes reach scale 2.0 and 300 units, which no longer exceeds a width of 300.
        while (theMesh.renderer.bounds.size.x > width) {
            Vector3 currentSize = transform.localScale;
            currentSize.x -= 0.1f;
            currentSize.y -= 0.1f;
            currentSize.z -= 0.1f;
            transform.localScale = currentSize;

            // Checked after the step is applied, so the scale can end just under 1 (1.05 becomes
            // 0.95) and text can stay wider than width.
            if (currentSize.x < 1) {
                break;
            }

        }

    }


}
