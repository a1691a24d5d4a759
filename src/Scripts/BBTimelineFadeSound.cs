/*
 * Plays the attached audio while the clip runs, ramping the volume up from 0 over the ease-in and
 * back to 0 over the ease-out.
 */
using UnityEngine;

public class BBTimelineFadeSound : BBTimelineEaseClip
{
	
	void Start()
	{
		if( audio != null )
			audio.volume = 0;
	}
	
	protected override Color clipColor()
	{	
		return Color.green;
	}
	
	protected override Color easeColor()
	{
		return Color.yellow;
	}
	
	public override void clipLerp( float lerpValue)
	{
		if( inGizmos )
			return;
		
		
		if( audio == null )
			return;
		
		// The ease hooks run after clipLerp in the same step, so they override this full volume.
		audio.volume = 1;
		if( lerpValue < 0f || lerpValue > 0.999)
		{
			audio.Stop();
		}else if( audio.isPlaying == false ){
			audio.Play();
		}
	}
	
	override public void easeInLerp( float lerpValue )
	{
		if( audio != null )
			audio.volume = Mathf.Lerp(0,1,lerpValue);
	}
	override public void easeOutLerp( float lerpValue )
	{
		if( audio != null )
			audio.volume = Mathf.Lerp(1,0,lerpValue);
	}
}
