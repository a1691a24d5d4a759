/*
 * Maps timeline time to a clip-local time and splits the clip into an ease-in span, a middle and
 * an ease-out span. Each step calls clipLerp with progress over the whole duration, then one of
 * easeInLerp, middleClip or easeOutLerp for the current span. Past the duration it sends 1 to
 * clipLerp and easeOutLerp and finishes, so the controller stops calling it. Subclasses override
 * these hooks.
 */
using UnityEngine;

public class BBTimelineEaseClip : BBTimelineEvent {

	public float easeIn = 0;
	public float easeOut = 0;
	BBClipEffect effect;
	
	void Start()
	{
		if( transform.localPosition.x <= 0 )
		   return;
		
		// Only a clip whose local x is above 0 finds a BBClipEffect to forward clipLerp to.
		effect = GetComponent( typeof(BBClipEffect)) as BBClipEffect;
	}
	
	protected virtual Color clipColor()
	{	
		return Color.blue;
	}
	
	protected virtual Color easeColor()
	{
		return Color.magenta;
	}

	void OnDrawGizmos()
	{
		var pos = transform.position;
		var middleW = duration - easeOut - easeIn;

		Gizmos.color = clipColor();
		pos.x = transform.position.x + easeIn + middleW/2f;
		Gizmos.DrawWireCube( pos, new Vector3(middleW, 1, 1) );
				
		Gizmos.color = easeColor();		
		var w = easeIn;
		pos.x = transform.position.x + easeIn/2f;
		Gizmos.DrawWireCube( pos, new Vector3(easeIn, 1, 1) );
		
		w = duration - easeOut;
		pos.x = transform.position.x + w + easeOut/2f;		
		Gizmos.DrawWireCube( pos, new Vector3(easeOut, 1, 1) );
		
	}
	
	override public void setClipTime( float time )
	{		
		var clipTime = time - triggerTime;
		
		if( clipTime > duration )
		{
			clipLerp( 1 );
			easeOutLerp(1);
			finishClip();
			return;
		}
		else
		{
			clipLerp( Mathf.InverseLerp(0,duration,clipTime));
		}
		
		if( clipTime < easeIn )
		{			
			var lerpVal = Mathf.InverseLerp(0,easeIn,clipTime);
			easeInLerp( lerpVal );
		}
		else if( clipTime <= duration-easeOut )
		{
			middleClip();
		}
		else
		{
			var timeLeft = duration-clipTime;
			if( timeLeft >= 0 )
			{
				// With easeOut 1, duration 4 and clipTime 3.5, timeLeft 0.5 gives 0.5.
				var lerpVal = Mathf.InverseLerp(easeOut,0,timeLeft);
				easeOutLerp(lerpVal);
			}
		}
		
	}
	
	virtual public void middleClip()
	{
	}
	
	virtual public void easeInLerp( float lerpValue )
	{
	}
	
	virtual public void clipLerp( float lerpValue )
	{
		if( effect != null )
			effect.clipLerp( lerpValue );
	}	
	
	virtual public void easeOutLerp( float lerpValue )
	{
	}
	
	override public void finishClip()
	{
		base.finishClip();
	}
}
