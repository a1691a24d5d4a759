/*
 * Base event: holds a trigger time and a duration, and marks itself triggered once timeline time
 * passes triggerTime plus duration.
 */
using UnityEngine;

public class BBTimelineEvent : MonoBehaviour 
{
	public bool hasTriggered = false;
	public float triggerTime = 0;
	public float duration = 0;
	public bool inGizmos = false;
		
	virtual public void setClipTime( float time )
	{
		var clipTime = time - triggerTime;
		
		if( clipTime > duration )
		{
			finishClip();
		}
		
	}
	
	virtual public void finishClip()
	{
		hasTriggered = true;
	}
}
