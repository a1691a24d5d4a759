/*
 * Applies the inspector offset and scale to the main texture: Awake sets them on the per-object
 * material, and OnDrawGizmos sets them on the shared material so the editor view updates.
 */
using UnityEngine;

public class BBTestQuad : MonoBehaviour
{
	public	Vector2 textureOffset;
	public	Vector2 textureScale;
	protected Mesh mesh;

	void Awake() {
		renderer.material.mainTextureOffset = textureOffset;
		renderer.material.mainTextureScale = textureScale;
	}
	
	void OnDrawGizmos() {
		renderer.sharedMaterial.mainTextureOffset = textureOffset;
		renderer.sharedMaterial.mainTextureScale = textureScale;
	}
}
