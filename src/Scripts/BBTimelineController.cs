/*
 * Gathers active descendants carrying a BBTimelineEvent and gives each a trigger time equal to its
 * world x distance from this controller. In Update it advances a clock in seconds and passes it to
 * each untriggered event whose trigger time is reached. The play head's local x tracks the clock,
 * and OnDrawGizmos rebuilds the list and scrubs the events to the play head's x.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBTimelineController : MonoBehaviour
{	
	public GameObject playHead;
	public BBTimelineSound waitForSoundToLoad;
	
	private Vector3 playHeadPosition;
	private List<BBTimelineEvent> eventList = new List<BBTimelineEvent>();
	private List<BBTimelineEvent> triggeredEvents = new List<BBTimelineEvent>();
	
	public float playbackSpeed = 10f;
	public float preroll = 0.5f;
	
	private float time = -1f;
	
	private static BBTimelineController sharedInstance = null;
	public static BBTimelineController instance
	{
	    get
	    {
	        if( sharedInstance == null )
	        {
	            sharedInstance = FindObjectOfType(typeof(BBTimelineController)) as BBTimelineController;
				
			    if( sharedInstance == null )
			     	Debug.Log( "Could not locate a BBTimelineController object. You have to have exactly one BBTimelineController in the scene.");
	        }
	        return sharedInstance;
	    }
	}
		    
	
	void OnDrawGizmos()
	{
		// Cleared first, since each draw rebuilds the list.
		eventList.Clear();
		
		addEventsFromGameObject(this.gameObject);
		
		var clipTime = playHead.transform.localPosition.x;
		foreach( var theEvent in eventList)
		{
			// Set around the call so events that check it skip playing audio, destroying objects
			// or firing events while the editor draws.
			theEvent.inGizmos = true;
			theEvent.setClipTime(clipTime);
			theEvent.inGizmos = false;
		}
	}
	
	public void addEventsFromGameObject(GameObject parent)
	{
		// This is always the controller's own x, even in recursion: a controller at x 2 and a
		// nested event at x 7.5 give triggerTime 5.5.
		var zeroPos = transform.position.x;

		foreach( Transform child in parent.transform)
		{
			if( !child.gameObject.activeInHierarchy)
				continue;
			
			var timelineEvent = child.gameObject.GetComponent( typeof(BBTimelineEvent)) as BBTimelineEvent;
			if( timelineEvent != null)
			{
				timelineEvent.triggerTime = timelineEvent.transform.position.x - zeroPos;
				eventList.Add( timelineEvent );
			}
			
			addEventsFromGameObject( child.gameObject );
		}		
	}
		
		
	public void Start()
	{
		addEventsFromGameObject(this.gameObject);

		foreach( var theEvent in eventList )
			theEvent.hasTriggered = false;

		playHeadPosition = playHead.transform.localPosition;		
		if( playHeadPosition.x > 0 )
			time = playHeadPosition.x;
		
		// Outside the macOS editor the clock always starts at -preroll, for example -0.5, so an
		// event at 0 fires about half a second in.
		if( Application.platform != RuntimePlatform.OSXEditor )
			time = -preroll;
	}
	
	public void Update()
	{
		if( waitForSoundToLoad != null && waitForSoundToLoad.audio.clip.length == 0 )
		{
			Debug.Log("waiting for aound to load before starting");
			return;
		}
		
		if( time < -preroll )
			time = -preroll;
		else
			time += Time.deltaTime;
		
		
		triggeredEvents.Clear();
		
		foreach( var theEvent in eventList )
		{
			if( theEvent.hasTriggered == false && theEvent.triggerTime <= time )
			{
				theEvent.setClipTime( time );
			}
		}
		
		playHeadPosition.x = time;
		playHead.transform.localPosition = playHeadPosition;
	}
	
}
