/*
 * Drives the target's local Euler angles from startRotation to easeInRotation over the ease-in, on
 * to easeOutRotation through the middle, then to endRotation over the ease-out, and activates the
 * target. Outside its window it changes nothing, and it never marks itself done.
 */
using UnityEngine;

public class BBTimelineRotate : BBTimelineEaseClip {
	public Vector3 startRotation;
	public Vector3 easeInRotation;
	public Vector3 easeOutRotation;
	public Vector3 endRotation;
	
	public GameObject objectToTransform;

	void Start()
	{
		
	}
	
	protected override Color clipColor()
	{	
		return Color.red;
	}
	
	protected override Color easeColor()
	{
		return Color.cyan;
	}
	

	public override void setClipTime( float time )
	{
		if( objectToTransform == null )
			return;
		
		
		var clipTime = time - triggerTime;
		
		if( clipTime > duration )
		{
			return;
		}
		else if( time < triggerTime )
		{
			return;
		}
		
		objectToTransform.SetActive(true);
		
		var clipTimeNoEase = duration-easeIn-easeOut;
		// Progress covers only the middle span and is clamped, so with duration 5, easeIn 1,
		// easeOut 1 and clipTime 3 it is 2/3; in the ease spans the ease hooks then overwrite it.
		clipLerp( Mathf.InverseLerp(0,clipTimeNoEase,clipTime-easeIn));
		
		if( clipTime < easeIn )
		{			
			var lerpVal = Mathf.InverseLerp(0,easeIn,clipTime);
			easeInLerp( lerpVal );
		}
		else if( clipTime <= duration-easeOut )
		{
		}
		else
		{
			var timeLeft = duration-clipTime;
			if( timeLeft >= 0 )
			{
				var lerpVal = Mathf.InverseLerp(easeOut,0,timeLeft);
				easeOutLerp(lerpVal);
			}
		}
		
	}
	
	override public void clipLerp( float lerpValue )
	{
		objectToTransform.transform.localEulerAngles = Vector3.Lerp( easeInRotation, easeOutRotation, lerpValue );
	}
	
	override public void easeInLerp( float lerpValue )
	{
			objectToTransform.transform.localEulerAngles = Vector3.Lerp( startRotation, easeInRotation, lerpValue );
	}
	
	override public void easeOutLerp( float lerpValue )
	{
		objectToTransform.transform.localEulerAngles = Vector3.Lerp( easeOutRotation, endRotation, lerpValue );
	}
}
