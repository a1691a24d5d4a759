/*
 * Draws a debug grid every frame: blue horizontal lines at whole y values from -512 to 511, and
 * green vertical lines at whole-unit offsets of the object's x.
 */
using UnityEngine;

public class BBGraph : MonoBehaviour {
	
 
	// Update is called once per frame
	void Update () {
		Vector3 start = transform.position;
		Vector3 end = transform.position;
		 for(int i = -512; i < 512; i++)
    	{
			start.x = transform.position.x - 512.0f;
       		start.y = i;
			end.x = transform.position.x + 512.0f;
			end.y = i;
       		Debug.DrawLine(start, end, Color.blue);
    	}
    	for(int i = -512; i < 512; i++)
    	{
			start.x = transform.position.x + i;
			start.y = 512.0f;
			end.x = transform.position.x + i;
			end.y = -512.0f;
	   		Debug.DrawLine(start, end, Color.green);
    	}
	}
}
