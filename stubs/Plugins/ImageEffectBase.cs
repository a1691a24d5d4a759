// Stand-in for ImageEffectBase of Unity's standard assets: a full-screen effect that is only
// switched on and off (nothing is rendered).
using UnityEngine;

/// <summary>
/// Nothing here disables the effect when its shader is unsupported.
/// </summary>
public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material effectMaterial;
	protected Material material { get { if (effectMaterial == null) effectMaterial = new Material(shader); return effectMaterial; } }
}
