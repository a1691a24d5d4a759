/*
 * Moves the target's local position from startPosition to easeInPosition over the ease-in, to
 * easeOutPosition through the middle, and to endPosition over the ease-out. The target is active
 * only between triggerTime and triggerTime plus duration. This override never marks itself done,
 * so the controller keeps calling it and keeps the target hidden after the end.
 */
using UnityEngine;

public class BBTimelineTransform : BBTimelineEaseClip {
	public Vector3 startPosition;
	public Vector3 easeInPosition;
	public Vector3 easeOutPosition;
	public Vector3 endPosition;
	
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
			objectToTransform.SetActive(false);
			return;
		}
		else if( time < triggerTime )
		{
			objectToTransform.SetActive(false);
			return;
		}
		
		objectToTransform.SetActive(true);
		
		var clipTimeNoEase = duration-easeIn-easeOut;
		// With duration 6, easeIn 2, easeOut 1 and clipTime 4, progress is (4 - 2) / 3, two thirds
		// of the way.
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
		objectToTransform.transform.localPosition = Vector3.Lerp( easeInPosition, easeOutPosition, lerpValue );
	}
	
	override public void easeInLerp( float lerpValue )
	{
			objectToTransform.transform.localPosition = Vector3.Lerp( startPosition, easeInPosition, lerpValue );
	}
	
	override public void easeOutLerp( float lerpValue )
	{
		objectToTransform.transform.localPosition = Vector3.Lerp( easeOutPosition, endPosition, lerpValue );
	}
}
