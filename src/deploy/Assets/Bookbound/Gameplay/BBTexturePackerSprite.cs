/*
 * Rebuilds its mesh as one quad that shows a named sprite from the atlas manager. It takes the
 * sprite's material and pixel frame, turns the frame into UVs with y flipped, and sizes the quad
 * in pixels. Start builds it once and OnDrawGizmos rebuilds it on every scene-view draw, so key
 * and colour edits show in the editor.
 */
using UnityEngine;
using System.Collections;

public class BBTexturePackerSprite : MonoBehaviour
{
	public	Rect	frame;
	public	bool	trimmed;
	public	bool	rotated;
	
	public	Color	vertexColor = Color.white;
	public	string 	textureKey = "settingsButton~ipad.png";
	public	float	textureSize = 1024;
	
	void Start() {
		updateMeshWithSpriteKey(textureKey);
	}
	
	public void updateMeshWithSpriteKey(string key) {
		
		MeshFilter mf = (MeshFilter)GetComponent(typeof(MeshFilter));
		Mesh mesh = mf.mesh;

		renderer.sharedMaterial = BBTexturePackerAtlasManager.instance.materialForSprite(key);
		
		Hashtable meta = BBTexturePackerAtlasManager.instance.recordForSprite(key);
		Hashtable frameEntry = meta["frame"] as Hashtable;
		
		frame.x = (float)BBSystemHelper.intFromHashObject(frameEntry["x"]);
		frame.y = (float)BBSystemHelper.intFromHashObject(frameEntry["y"]);
		frame.width = (float)BBSystemHelper.intFromHashObject(frameEntry["w"]);
		frame.height = (float)BBSystemHelper.intFromHashObject(frameEntry["h"]);
	
		bool rot = (bool)meta["rotated"];

		float useH = frame.height;
		float useW = frame.width;
		// A rotated sprite is stored sideways, so its atlas region is height by width: a 100×40
		// frame covers 40×100 pixels of texture.
		if (rot) {
			useW = useH;
			useH = frame.width;
		}

		float uvLeft = (frame.x / textureSize);
		// Pixel y counts down from the top while v counts up, e.g. y = 256 in a 1024 atlas gives v
		// = 0.75.
		float uvTop = 1 - (frame.y / textureSize);
		float uvRight = ((frame.x + useW) / textureSize);
		float uvBottom = 1 - ((frame.y + useH) / textureSize);
		
		Vector3[] meshVerts = new Vector3[4];
		Vector2[] meshUVs = new Vector2[4];
		int[] meshTri = new int[6];
		Color[] meshColors = new Color[4];
		
		float halfW = frame.width * 0.5f;
		float halfH = frame.height * 0.5f;
		
		meshUVs[0] = new Vector2(uvLeft,uvBottom);
		meshUVs[1] = new Vector2(uvRight, uvBottom);
		meshUVs[2] = new Vector2(uvLeft, uvTop);
		meshUVs[3] = new Vector2(uvRight, uvTop);
		
		// Uses the same UV corners, but each vertex is moved a quarter turn so the sideways region
		// appears upright. The winding stays clockwise seen from -z in both layouts.
		if (rot) {	
			meshVerts[0] = new Vector3(halfW, halfH * -1, 0);
			meshVerts[1] = new Vector3(halfW, halfH, 0);
			meshVerts[2] = new Vector3(halfW * -1, halfH * -1, 0);
			meshVerts[3] = new Vector3(halfW * -1, halfH, 0);
		}
		else {
			meshVerts[0] = new Vector3(halfW * -1, halfH * -1, 0);
			meshVerts[1] = new Vector3(halfW, halfH * -1, 0);
			meshVerts[2] = new Vector3(halfW * -1, halfH, 0);
			meshVerts[3] = new Vector3(halfW, halfH, 0);
		}

		meshTri[0] = 0;
		meshTri[1] = 2;
		meshTri[2] = 1;
		meshTri[3] = 1;
		meshTri[4] = 2;
		meshTri[5] = 3;

		for(int i=0;i<4;i++) {
			meshColors[i] = vertexColor;
		}
		
		mesh.Clear();
		mesh.vertices = meshVerts;
		mesh.uv = meshUVs;
		mesh.triangles = meshTri;
		mesh.colors = meshColors;
	}

    void OnDrawGizmos() {		
		updateMeshWithSpriteKey(textureKey);
	}
}
