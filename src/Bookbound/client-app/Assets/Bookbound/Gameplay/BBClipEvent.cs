/*
 * Base whose OnClipTrigger does nothing until overridden; didTrigger is public but never set here.
 */
using UnityEngine;

public class BBClipEvent : MonoBehaviour
{
	public	bool	didTrigger;
	public virtual void OnClipTrigger() {

	}
}
