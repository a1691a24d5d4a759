/*
 * Base for menu rows, holding the row height used for layout.
 */
using UnityEngine;

public class BBMenuButton : MonoBehaviour {
	public float buttonHeight = 35;
}
