/*
 * Lets code on this object reach a BBLayoutPage.
 */
using UnityEngine;

public class BBLayoutColumn : MonoBehaviour {
	
	public	BBLayoutPage	page;
	
}
