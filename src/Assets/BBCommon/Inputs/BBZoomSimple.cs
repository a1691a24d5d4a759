/*
 * On Awake, covers the box collider's area with a square grid of child quads that share this
 * object's mesh. Each quad gets its own copy of the material, scaled and offset to show one slice
 * of the texture. The object's own renderer is then hidden. getZoomTile returns a tile by
 * row-major index.
 */
using UnityEngine;

// the map image cut into a grid of tile quads covering the collider, tile 0 at the top left
public class BBZoomSimple : MonoBehaviour {
	
	public int tilesAcross = 4;
	
	private GameObject[] tiles;
	
	void Awake()
	{
		makeTiles();
	}
	
	void makeTiles()
	{
		BoxCollider box = collider as BoxCollider;
		Material mapMaterial = renderer == null ? null : renderer.sharedMaterial;
		MeshFilter mapFilter = GetComponent<MeshFilter>();
		float part = 1.0f/tilesAcross;
		tiles = new GameObject[tilesAcross*tilesAcross];
		for (int i = 0; i < tiles.Length; i++)
		{
			int column = i%tilesAcross;
			int row = i/tilesAcross;
			GameObject tile = new GameObject("ZoomTile" + i, typeof(MeshFilter), typeof(MeshRenderer));
			tile.transform.parent = transform;
			tile.transform.localRotation = Quaternion.identity;
			tile.transform.localScale = new Vector3(box.size.x*part, box.size.y*part, 1.0f);
			// With 4 across, tile 5 is column 1, row 1, centred at -0.125 box widths and +0.125
			// box heights from the box centre.
			tile.transform.localPosition = box.center + new Vector3(box.size.x*((column + 0.5f)*part - 0.5f), box.size.y*(0.5f - (row + 0.5f)*part), 0.0f);
			tile.GetComponent<MeshFilter>().sharedMesh = mapFilter == null ? null : mapFilter.sharedMesh;
			if (mapMaterial != null)
			{
				tile.renderer.material = new Material(mapMaterial);
				tile.renderer.material.mainTextureScale = new Vector2(part, part);
				// Texture v runs upward, so row 1 of 4 takes offset 0.5.
				tile.renderer.material.mainTextureOffset = new Vector2(column*part, 1.0f - (row + 1)*part);
			}
			tiles[i] = tile;
		}
		if (renderer != null)
		{
			renderer.enabled = false;
		}
	}
	
	public GameObject getZoomTile(int index)
	{
		return tiles[index];
	}
}
