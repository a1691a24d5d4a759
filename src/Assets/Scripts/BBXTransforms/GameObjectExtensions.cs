/*
 * Extension methods that turn a GameObject's direct children, or every descendant depth-first, on
 * or off; the object's own active state is left unchanged.
 */
using UnityEngine;


public static class GameObjectExtensions
{

	public static void setChildrenActive( this GameObject self, bool active )
	{
		foreach ( Transform child in self.transform ) {
			child.gameObject.SetActive( active );
		}
	}

	public static void setChildrenActiveRecursively( this GameObject self, bool active )
	{
		foreach ( Transform child in self.transform ) {
			child.gameObject.SetActive( active );
			setChildrenActiveRecursively( child.gameObject, active );
		}
	}
}
