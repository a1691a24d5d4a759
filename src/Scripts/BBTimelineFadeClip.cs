/*
 * Fades the listed widgets' alpha from 0 up to destinationAlpha over the ease-in, holds it through
 * the middle, and takes it back to 0 over the ease-out; widgets start hidden.
 */
using UnityEngine;

public class BBTimelineFadeClip : BBTimelineEaseClip {

	public UIWidget[] objectsToFade;
	public float destinationAlpha = 1f;
	
	void Start()
	{
		setAlpha( 0 );
	}
	
	void setAlpha( float alpha )
	{
		foreach( var aWidget in objectsToFade )
		{
			var col = aWidget.color;
			col.a = alpha;
			aWidget.color = col;
			
			// Zero alpha deactivates a widget; any positive alpha reactivates it.
			if( alpha > 0 )
			{
				aWidget.gameObject.SetActive(true);
			}
			else
			{
				aWidget.gameObject.SetActive(false);
			}
		}
	}
	
	public override void middleClip ()
	{
		setAlpha(destinationAlpha);
	}
	override public void easeInLerp( float lerpValue )
	{
		setAlpha( Mathf.Lerp(0,destinationAlpha,lerpValue));
	}
	
	override public void easeOutLerp( float lerpValue )
	{
		setAlpha( Mathf.Lerp(destinationAlpha,0,lerpValue));
	}
	

}
