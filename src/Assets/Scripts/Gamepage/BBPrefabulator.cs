/*
 * After fabulationDelay seconds, instantiates the prefab with its own saved transform and then
 * destroys this object.
 */
using UnityEngine;

public class BBPrefabulator : MonoBehaviour
{
	public GameObject prefabToFabulate;
	public float fabulationDelay = 1.0f;

	void Start()
	{
		Invoke("fabulate", fabulationDelay);
	}

	void fabulate()
	{
		GameObject newObject = (GameObject)Instantiate(prefabToFabulate);
		Destroy(this.gameObject);
	}
}
