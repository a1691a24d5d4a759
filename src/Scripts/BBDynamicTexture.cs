/*
 * Paints a 2x2 texture with color1 in its left column and color2 in its right, and puts it on this
 * renderer's material. Point filtering and clamping make the two halves meet at a sharp edge. It
 * repaints every frame so colour edits show at once, and spins the object 25 degrees per second
 * about each axis.
 */
using UnityEngine;

public class BBDynamicTexture : MonoBehaviour
{
    public Color color1 = Color.blue;
    public Color color2 = Color.red;
    private Texture2D tex;
	// Use this for initialization
	void Start()
    {
        changeDiceColor(color1,color2);
    }
	
	// Update is called once per frame
	void Update () {
        changeDiceColor(color1,color2);
        transform.Rotate(Vector3.one*25.0f*Time.deltaTime);
	}
    private void changeDiceColor(Color c1, Color c2) {
        // The texture is created on the first call and reused afterwards.
        if (tex == null)
            tex = new Texture2D( 2, 2, TextureFormat.ARGB32, false );
        
        tex.SetPixel(0,0, color1);
        tex.SetPixel(0,1, color1);
        
        tex.SetPixel(1,0, color2);
        tex.SetPixel(1,1, color2);
        
        tex.Apply();
        tex.filterMode = FilterMode.Point;
        tex.wrapMode = TextureWrapMode.Clamp;
        renderer.material.mainTexture = tex;
    }
}
