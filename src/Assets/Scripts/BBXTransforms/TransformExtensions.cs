/*
 * Transform helpers: each setter rebuilds localPosition with one axis replaced, because the
 * Vector3 it reads is a copy. moveToLayerRecursively sets the layer on the object, then on every
 * descendant.
 */
using UnityEngine;


public static class TransformExtensions
{

	public static void setLocalPositionX( this Transform self, float newValue )
	{
		self.localPosition = new Vector3( newValue, self.localPosition.y, self.localPosition.z );
	}

	public static void setLocalPositionY( this Transform self, float newValue )
	{
		self.localPosition = new Vector3( self.localPosition.x, newValue, self.localPosition.z );
	}

	public static void setLocalPositionZ( this Transform self, float newValue )
	{
		self.localPosition = new Vector3( self.localPosition.x, self.localPosition.y, newValue );
	}

	public static void moveToLayerRecursively( this Transform self, int layer )
	{
		self.gameObject.layer = layer;
		foreach ( Transform child in self ) {
			child.moveToLayerRecursively( layer );
		}
	}

}
