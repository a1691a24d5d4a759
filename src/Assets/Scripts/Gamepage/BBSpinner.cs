using UnityEngine;

/// <summary>
/// Rotates the object about its local z axis by speed degrees per second.
/// </summary>
public class BBSpinner : MonoBehaviour 
{
	public float speed = -10.0f;
	
	void Update () 
	{
		transform.Rotate(Vector3.forward, speed * Time.deltaTime);	
	}
}
