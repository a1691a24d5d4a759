/*
 * Moves a wall along direction while a roll is in progress, driven by three notifications.
 * lateLoad records the start position and subscribes. Start-moving snaps the wall back to that
 * position, offset by portraitOffset when the screen is taller than wide. Stop-moving halts it.
 */
using UnityEngine;

public class BBDiceWall : MonoBehaviour
{

	public Vector3 direction = Vector3.right;

	Vector3 startPosition;

	bool moving;
	public float speed = 0.2f;
	public float fasterSpeed = 0.75f;
	float actualSpeed;

	Vector3 speedUpPosition;

	public Vector3 portraitOffset = Vector3.zero;

	public float animFPS = 3f;

	public void Start()
	{
		BBNotificationServer.instance.registerForLateLoad( gameObject );
	}

	public void lateLoad()
	{
		startPosition = transform.position;
		BBNotificationServer.instance.addObserver( gameObject, "BBDiceWallStartMoving" );
		BBNotificationServer.instance.addObserver( gameObject, "BBDiceWallStopMoving" );
		BBNotificationServer.instance.addObserver( gameObject, "BBDiceWallSpeedUp" );
	}

	void BBDiceWallSpeedUp()
	{
	}

	void BBDiceWallStartMoving()
	{
		Debug.Log("BBDiceWallStartMoving: " + name + " " + actualSpeed);
		if(Screen.height > Screen.width){
			transform.position = startPosition + portraitOffset;
		}else{
			transform.position = startPosition;
		}
		actualSpeed = speed;
		moving = true;
	}

	void BBDiceWallStopMoving()
	{
		Debug.Log("BBDiceWallStopMoving: " + name + " " + actualSpeed);
		moving = false;
	}

	public void Update()
	{
		if(moving){
			// Moves a fixed amount per frame in the wall's local space, so the distance covered
			// depends on the frame rate.
			transform.Translate(direction * actualSpeed);
		}
	}
}
