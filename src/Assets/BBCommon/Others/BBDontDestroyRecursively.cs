/*
 * Marks its GameObject to survive scene loads once Start runs.
 */
using UnityEngine;

public class BBDontDestroyRecursively : MonoBehaviour {
	
	void Start () 
	{
		GameObject.DontDestroyOnLoad(gameObject);
	}
}
