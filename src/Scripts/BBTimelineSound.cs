/*
 * Plays the attached clip from the offset matching the timeline time on its first reached call. In
 * gizmos it draws the waveform and a box as wide as the clip. On a fade-out notification it lowers
 * the volume to 0 over half a second.
 */
using UnityEngine;

public class BBTimelineSound : BBTimelineEvent {

	void Start()
	{
		BBNotificationServer.instance.addObserver( this.gameObject, "BBTimelineSoundFadeOutNotification");
	}
	
	float[] samples;
	Vector3 gizPosSave = Vector3.zero;
	float linesPerSecond = 100;
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		var loc = transform.position;
		var length = audio.clip.length;
		
		samples = new float[audio.clip.samples*audio.clip.channels];
		var secondsPerSample = length/samples.Length;
		var totalLines = linesPerSecond*length;
		// For example, a 2 s stereo clip at 44100 Hz has 176400 values and 200 lines, so one line
		// is drawn per 882 values.
		var samplesPerLine = ((int)(samples.Length/totalLines));
		audio.clip.GetData(samples, 0);
		
		var sampleIndex = 0;
		var vec1 = loc;
		var vec2 = loc;		
		while(sampleIndex < samples.Length)
		{
			vec2.x = loc.x + sampleIndex*secondsPerSample;			
			vec1.x = loc.x + sampleIndex*secondsPerSample;			
			
			vec1.y = loc.y +samples[sampleIndex]/2;
			vec2.y = loc.y -samples[sampleIndex]/2;
			
			Gizmos.DrawLine(vec2, vec1);	
			sampleIndex += samplesPerLine;
		}
		
		gizPosSave = loc;
		loc.x += length/2;
		Gizmos.DrawWireCube( loc, new Vector3(length, 1, 1) );
			
	}
	
	public override void setClipTime ( float time )
	{
		if( inGizmos )
			return;
		
		if( time < triggerTime )
		{
			hasTriggered = false;
		}

		if( hasTriggered )
			return;
		
		hasTriggered = true;
		Debug.Log( "trggerAtTime " + time + " " + gameObject.name );
		
		var playbackTime = time - triggerTime;
		Debug.Log( "playing clip " + playbackTime + " " + audio.clip.length );
		// If the event is reached too late, for example 3.5 s into a 3 s clip, it is marked done
		// without playing.
		if( playbackTime >= audio.clip.length )
		{
			return;
		}
		Debug.Log( "playing clip " + audio.clip );
		audio.time = playbackTime;
		audio.Play();
		
		return;
	}
	
	void BBTimelineSoundFadeOutNotification() {
		var startVol = audio.volume;
		BBAnimationHelper.lerpMe( this, .5f, (lerpValue)=>{
			
			// Checked on each callback because the source may be gone while the fade runs.
			if( audio == null )
				return;
			audio.volume = Mathf.Lerp( startVol, 0, lerpValue );
		});
	}
}
