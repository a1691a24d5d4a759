/*
 * Logs the main camera's pixel width and aspect ratio and the screen width on every frame.
 */
using UnityEngine;

public class BBCameraDump : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	void Update ()
	{
		print("width "+Camera.mainCamera.pixelWidth);
		print("aspect "+Camera.mainCamera.aspect);
		print("screen "+Screen.width);
	}
	
}
