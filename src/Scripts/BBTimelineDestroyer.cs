/*
 * One-shot timeline event that destroys the listed objects and its own game object when first
 * reached, ignoring gizmo scrubbing.
 */
using UnityEngine;

public class BBTimelineDestroyer : BBTimelineEvent {

	public GameObject[] objectsToDestroy;
	public Color gizmoColor = Color.red;
	
	void OnDrawGizmos()
	{
		duration = 1;
		Gizmos.color = gizmoColor;
		var pos = transform.position;
		pos.x += duration/2f;
		Gizmos.DrawWireCube( pos, new Vector3(duration, 1, 1) );
	}

	public override void setClipTime ( float time )
	{	
		if( hasTriggered )
			return;
		if( inGizmos )
			return;
		
		base.setClipTime ( time );
		
		if( time >= triggerTime )
			hasTriggered = true;

		
		// If the first call comes a second or more late, for example trigger 3 at time 4.2, the
		// event is only marked done.
		if( time >= triggerTime+1f )
			return;
			
		
		foreach( var obj in objectsToDestroy )
		{
			Destroy( obj );
		}
		Destroy( this.gameObject );
	}

}
