/*
 * Places a token on a grid map by turning an "x,y" string of tile coordinates into a local
 * position scaled from tiles to points. When the panel appears, the position comes from the
 * character's map position. In the editor, ticking moveTokenNow makes the next gizmo pass apply
 * locationString once and then clear the flag.
 */
using UnityEngine;

public class BBMapYouAreHere : MonoBehaviour {

	public GameObject token;
	public bool moveTokenNow;
	public string locationString = "10.5,1.5"; //should consist of floats with a comma seperator
	//size in grid tiles
	public float rows = 27;
	public float cols = 22;
	
	//size in points
	public float width = 500;
	public float height = 500;
	
	
	void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(new Vector3(width/2, height/2, 0), new Vector3(width, height, 50));
		
		if(moveTokenNow) {
			reposition(locationString);
			moveTokenNow = false;
		}
	}
	
	void panelWillAppear() {
		string theloc = BBGameController.instance.character.mapPosition;
		Debug.Log("SHOW MAP LOCATION: " + theloc);
		reposition(theloc);
	}
	
	public Vector2 parsedPosition(string positionString) {
		
		// Anything other than exactly two comma-separated parts falls back to tile (0,0).
		string[] strings = positionString.Split(",".ToCharArray()[0]);
		
		if(strings.Length != 2) {
			return new Vector2(0, 0);
		}
		
		float x = BBSystemHelper.floatFromHashObject(strings[0]);
		float y = BBSystemHelper.floatFromHashObject(strings[1]);
		
		return new Vector2(x,y);
	}
	
	public void reposition(string positionString) {
		// A null string keeps the previous locationString, so the token goes back to the last
		// known spot.
		if(positionString != null) {
			locationString = positionString;
		}
		
		Vector2 position = parsedPosition(locationString);
		float rowSize = height/rows;
		float colSize = width/cols;
		
		// With the defaults, "10.5,1.5" gives x = 500/22*10.5 ≈ 238.6 and y = 500/27*1.5 ≈ 27.8.
		Vector3 placed = new Vector3(colSize * position.x, rowSize * position.y, 0);
		
		token.transform.localPosition = placed;
	}
}
