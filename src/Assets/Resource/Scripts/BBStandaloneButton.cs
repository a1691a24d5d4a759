/*
 * Gives a collider touch-up handling without another input system. Each frame, a single touch
 * ending or a mouse release casts a ray from raycastCamera, limited to cullingMask, and doTouchUp
 * is sent only when the nearest hit is this object.
 */
using UnityEngine;

public class BBStandaloneButton : MonoBehaviour 
{
	public Camera raycastCamera;
	public LayerMask cullingMask;
	private RaycastHit hit = new RaycastHit();
	
	public void Update()
	{
		if (Input.touchCount == 1) 
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended) 
			{
				if (Physics.Raycast(raycastCamera.ScreenPointToRay(Input.GetTouch(0).position), out hit, Mathf.Infinity, cullingMask.value))
				{
					didHit(hit.transform.gameObject);
				}
			}
		}
		else if(Input.GetMouseButtonUp(0))
		{
			if (Physics.Raycast(raycastCamera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, cullingMask.value))
			{
				didHit(hit.transform.gameObject);
			}
		}
	}
	
	public void didHit(GameObject hitObject)
	{
		// Every button runs its own raycast, so each ignores hits on other objects.
		if (hitObject != gameObject) return;
		gameObject.SendMessage("doTouchUp",SendMessageOptions.DontRequireReceiver);
	}
}
