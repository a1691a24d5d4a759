/*
 * Each click adds a new instance of the prefab as a child of the parent object.
 */
using UnityEngine;

public class BBCreateNGUIPrefabAction : MonoBehaviour 
{
	public GameObject parent;
	public GameObject prefab;

	void OnClick()
	{
		NGUITools.AddChild(parent, prefab);
	}
}
