/*
 * Colours the four edge objects of a box with boxColor in Start. Each edge object's renderer
 * material takes the same colour.
 */
using UnityEngine;

public class BBValueBox : MonoBehaviour {

	public GameObject top;
	public GameObject bottom;
	public GameObject left;
	public GameObject right;
	
	public Color boxColor = Color.black;
	
	// Use this for initialization
	void Start () {
		
		top.renderer.material.color = boxColor;
		bottom.renderer.material.color = boxColor;
		right.renderer.material.color = boxColor;
		left.renderer.material.color = boxColor;
	
	}

}
