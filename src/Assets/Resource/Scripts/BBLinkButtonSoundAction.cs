/*
 * Plays a sound chosen by the type of the BBStoryLinkAction on this object when it is touched.
 */
using UnityEngine;

public class BBLinkButtonSoundAction : MonoBehaviour 
{
	public AudioClip linkSound;
	public AudioClip combatSound;
	public AudioClip skillSound;
	public AudioClip rollSound;
	public AudioClip tradeSound;
	
	void doTouchUp()
	{
		BBStoryLinkAction link = (BBStoryLinkAction)gameObject.GetComponent(typeof(BBStoryLinkAction));
		if (link == null)
		{
			return;
		}
		
		if (link.storyLink.type == BBLinkType.COMBAT)
		{
			playSound(combatSound);
			return;
		}
		if (link.storyLink.type == BBLinkType.ROLL)
		{
			playSound(rollSound);
			return;
		}
		if (link.storyLink.type == BBLinkType.SKILL)
		{
			playSound(skillSound);
			return;
		}
		// STAT links share the roll sound.
		if (link.storyLink.type == BBLinkType.STAT)
		{
			playSound(rollSound);
			return;
		}
		if (link.storyLink.type == BBLinkType.TRADE)
		{
			playSound(tradeSound);
			return;
		}
		// Any other link type gets the plain link sound.
		playSound(linkSound);
	}
	
	public void playSound(AudioClip clip)
	{
		// If no object named SoundFX exists, nothing plays.
		GameObject soundFX = GameObject.Find("SoundFX");
		if (soundFX != null)
		{
			soundFX.SendMessage("playClip",clip,SendMessageOptions.DontRequireReceiver);
		}
	}	
	
}
