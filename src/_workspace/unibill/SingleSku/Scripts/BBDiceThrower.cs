/*
 * Throws up to maxDice physics dice, tracks them until they settle, and sends the face values to
 * rollDelegate. lateLoad must run first, since it creates the dice and shadows and records the
 * camera and shadow baselines. throwDice applies the forces, then starts two coroutines: one polls
 * for all dice sleeping and reports, and one tightens physics and forces sleep on a timeout. Both
 * stop when isThrowing goes false. Update draws shadows and turns taps or shakes into jostles.
 * Notifications keep the dice walls moving, stopped or sped up in step with the roll.
 */
using System;
using UnityEngine;
using System.Collections;


public class BBDiceThrower : MonoBehaviour
{

	public GameObject rollDelegate;
	public Camera diceCamera;
	public GameObject retainerWall;
	public float startingBounceThreshold = 2.0f;
	public float finalBounceThreshold = 20.0f;
	public Vector3 throwVector = Vector3.down;
	public Vector3 randomVector = Vector3.zero;
	public Vector3 shadowOffsetVector = new Vector3(1.4f, 0, 0.9f);
	public string delegateMessage = "rollDidFinishWithValues";

	public float jostleBounce = 10;
	public float jostleForce = 20;
	public float jostleTorque = 30;
	
	private GameObject[] dice;
	private GameObject[] diceShadows;
	public GameObject dicePrefab;
	public GameObject shadowPrefab;
	public Texture2D[] diceTextures;
	private Hashtable hashTextures;
	private Vector3 shadowStartingScale;
	private Vector3 diceCameraResetPosition;

	private int diceCount;
	private bool isThrowing;
	private bool isJostle;
	public bool continueDiceTesting;

	public bool textureFromConfig = true;
	
	private bool canJostle = true;
	/// <summary>
	/// Per-die frame cooldown between shake jostles; counts down every frame while throwing.
	/// </summary>
	private int[] jostleCountdown;
	private int maxDice = 6;
	/// <summary>
	/// Timeout in 0.1 s ticks; when it drops below zero the thrown dice are forced to sleep, and
	/// each jostle refills it to 35.
	/// </summary>
	private int countDownTicks;

	public void Start()
	{
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}

	public void lateLoad()
	{
		dice = new GameObject[maxDice];
		diceShadows = new GameObject[maxDice];
		jostleCountdown = new int[maxDice];

		diceCameraResetPosition = diceCamera.transform.localPosition;

		for(int i = 0; i < maxDice; ++i){
			dice[i] = (GameObject)Instantiate(dicePrefab);
			dice[i].name = "die" + i;
			diceShadows[i] = (GameObject)Instantiate(shadowPrefab);
			jostleCountdown[i] = 0;
		}
		shadowStartingScale = diceShadows[0].transform.localScale;
		reset();
	}

	/// <summary>
	/// Loops only while continueDiceTesting is set. It greys every die and throws two. rollDelegate
	/// and delegateMessage stay pointed at this object afterwards.
	/// </summary>
	public void runDiceTest()
	{
		reset();	// clean up

		if(!continueDiceTesting){
			return;
		}
		for(int i = 0; i < maxDice; ++i){
			setDiceColor(Color.grey, i);
		}

		rollDelegate = gameObject;
		delegateMessage = "TestDidFinishWithValues";
		throwDice(2);
	}

	public void TestDidFinishWithValues(ArrayList values)
	{
		for(int i = 0; i < maxDice; ++i){
			Color c = Color.magenta;
			// Magenta halved is (0.5, 0, 0.5, 0.5); the alpha is then restored to 1.
			c *= 0.5f;
			c.a = 1f;
			setDiceColor(c, i);
		}
		
		if(continueDiceTesting){
			Invoke("runDiceTest", 2.0f);
		}else{
			Invoke("reset", 2.0f);
		}
	}
	

	/// <summary>
	/// Runs every 0.1 s until reportDiceValues clears isThrowing. After 20 ticks (about 2 s) the
	/// bounce threshold rises to finalBounceThreshold, and from then on any sleeping die disables
	/// jostling and posts the wall speed-up.
	/// </summary>
	private IEnumerator checkDiceTiming()
	{
		int ticks = 0;
		countDownTicks = 35;	// enough time for everyone to roll...
		canJostle = true;
		Physics.bounceThreshold = startingBounceThreshold;
		while(isThrowing){
			yield return new WaitForSeconds(0.1f);
			ticks++;
			countDownTicks--;
			if(ticks == 20 ){
				Physics.bounceThreshold = finalBounceThreshold;
			}
			if(countDownTicks < 0){
				for(int i = 0; i < diceCount; i++){
					dice[i].rigidbody.Sleep();
				}
			}

			if(ticks > 20 && someDiceAreSleeping()){
				canJostle = false;
				BBNotificationServer.instance.postNotification("BBDiceWallSpeedUp");
			}
		}
	}

	public void Update()
	{
		// Only dice thrown this roll (the first diceCount) are handled.
		if(!isThrowing){
			return;
		}
		for(int i = 0; i < diceCount; i++){
			jostleCountdown[i]--;
			Vector3 pos = dice[i].transform.position;
			// A die higher than 6 has its shadow hidden and skips input handling.
			if(pos.y > 6){
				diceShadows[i].SetActive(false);
				continue;
			}

			// A mouse press jostles every thrown die with power 1.5.
			if(Input.GetMouseButtonDown(0)){
				jostleDie(dice[i], 1.5f);
			}
			bool jostled = false;
			if(pos.y < 1.2){
				// Shake jostles apply only to low dice (y < 1.2) whose cooldown has run out. The
				// power is the acceleration's squared magnitude, and the cooldown is set to 10
				// frames.
				if(Input.acceleration.sqrMagnitude > 2.0f){
					if(jostleCountdown[i] < 1){
						jostleDie(dice[i], Input.acceleration.sqrMagnitude);
						jostleCountdown[i] = 10;
						jostled = true;
					}
				}
			}
			// The first die processed without a jostle ends the jostle state and restarts the
			// walls.
			if(!jostled && isJostle){
				isJostle = false;
				BBNotificationServer.instance.postNotification("BBDiceWallStartMoving");
			}
			diceShadows[i].SetActive(true);
			// Shadow size is 1 / height, capped at 1. For example, y = 2 gives 0.5 and a scale of
			// 1.25, while y = 0.8 gives 1.25, capped to 1 for a scale of 2.5. The shadow sits on y
			// = 0 plus shadowOffsetVector.
			float shadowRatio = 1 / pos.y;

            float maxScale = 1f;

			if(Mathf.Abs(shadowRatio) > maxScale){
				shadowRatio = maxScale;
			}

			pos.y = 0;
			diceShadows[i].transform.position = pos + shadowOffsetVector;
			Vector3 scale = shadowStartingScale;
			scale.x = shadowRatio * 2.5f;
			scale.y = shadowRatio * 2.5f;
			diceShadows[i].transform.localScale = scale;

		}
	}
	
	/// <summary>
	/// Does nothing once canJostle is off. The first jostle of a burst stops the walls, and every
	/// jostle refills the timeout.
	/// </summary>
	public void jostleDie(GameObject die, float power)
	{
		if(!canJostle){
			return;
		}
		if(!isJostle){
			BBNotificationServer.instance.postNotification("BBDiceWallStopMoving");
		}
		isJostle = true;
		countDownTicks = 35; // Enough time for everyone to roll...
		Vector3 torqueVector = Vector3.up * power;
		Vector3 bounceVector = Vector3.up * jostleBounce;
		// Pushes the die straight up. For example, power 1.5 with jostleForce 20 and jostleBounce
		// 10 gives 1.5·20 + 10 = 40 units of force.
		die.rigidbody.AddForce( (torqueVector * jostleForce) + bounceVector );
		// Dividing by deltaTime makes the random spin impulse larger at higher frame rates.
		die.rigidbody.AddTorque(UnityEngine.Random.insideUnitSphere * jostleTorque / Time.deltaTime, ForceMode.Impulse);
	}

	public void slideCamera()
	{
		// Keeps the reset x but moves the camera to y 21.5 and z −0.5, passing 0.6 to
		// localPositionTo.
		Vector3 endPos = diceCameraResetPosition;
		endPos.z = -0.5f;
		endPos.y = 21.5f;

		diceCamera.transform.localPositionTo(0.6f, endPos);
		return;
	}
	
	/// <summary>
	/// Relies on lateLoad having filled dice and diceShadows. Clearing isThrowing also ends both
	/// polling coroutines.
	/// </summary>
	public void reset()
	{
		diceCamera.enabled = false;
		isThrowing = false;
		diceCount = 0;
		diceCamera.transform.localPosition = diceCameraResetPosition;
	
		foreach(GameObject die in dice){
            // Each die is parked at a random point within 3.5 units of the thrower, asleep and
            // inactive.
            die.transform.position = transform.position + UnityEngine.Random.insideUnitSphere * 3.5f;
			die.rigidbody.Sleep();
			die.SetActive(false);
		}
		foreach(GameObject shadow in diceShadows){
			shadow.SetActive(false);
		}
	}

	public void throwDice(int diceCount)
	{
		// needed to get reflections to work correctly...
		diceCamera.enabled = true;
		doThrowDice(diceCount);
		StartCoroutine(checkDiceValues());
		StartCoroutine(checkDiceTiming());
		BBNotificationServer.instance.postNotification("BBDiceWallStartMoving");
	}
	
	/// <summary>
	/// Polls every 0.05 s. allDiceAreSleeping checks all maxDice dice, not only the thrown ones.
	/// </summary>
	private IEnumerator checkDiceValues()
	{
		bool rollFinished = false;
		while(!rollFinished){
			yield return new WaitForSeconds(0.05f);
			rollFinished = allDiceAreSleeping();
		}
		reportDiceValues();
		BBNotificationServer.instance.postNotification("BBDiceWallStopMoving");
	}

	/// <summary>
	/// Clearing isThrowing first stops Update and checkDiceTiming. Values are in throw order, and a
	/// missing receiver is not an error.
	/// </summary>
	public void reportDiceValues()
	{
		isThrowing = false;
		ArrayList values = new ArrayList();
		for(int i = 0; i < diceCount; ++i){
			values.Add(rollValue(dice[i]));
		}
		if(values.Count == 0){
			values.Add(4);	// Show dice actually move
		}
		rollDelegate.SendMessage(delegateMessage, values, SendMessageOptions.DontRequireReceiver);
	}


	public bool someDiceAreSleeping()
	{
		for(int i = 0; i < diceCount; i++){
			if(dice[i].rigidbody.IsSleeping() == true){
				return true;
			}
		}
		return false;
	}

	public bool allDiceAreSleeping()
	{
		foreach(GameObject die in dice){
			if(die.rigidbody.IsSleeping() == false){
				return false;
			}
		}
		return true;
	}


	/// <summary>
	/// numberOfDice must not exceed maxDice, the array length. The retainer wall is off while the
	/// dice launch and returns after 0.15 s.
	/// </summary>
	public void doThrowDice(int numberOfDice)
	{
		retainerWall.SetActive(false);
		if(PlayerPrefs.GetInt("BBSoundEffectsOn") == 1){
			audio.Play();
		}
		// The skin index, default 0, reaches each die's activateDieForSkin via SendMessage.
		int skinMode = PlayerPrefs.GetInt("BBSkinMode", 0);

		isThrowing = true;
		diceCount = numberOfDice;
		Vector3 actualThrow = throwVector;
		for(int i = 0; i < diceCount; ++i){
			dice[i].SetActive(true);
			dice[i].SendMessage("activateDieForSkin", skinMode, SendMessageOptions.DontRequireReceiver);
			diceShadows[i].SetActive(true);
			dice[i].transform.rotation = UnityEngine.Random.rotation;
			// Each die gets throwVector plus a random offset per axis within ±randomVector, and a
			// torque within ±100·randomVector. If randomVector is zero, every die gets the same
			// throw and no torque.
			actualThrow = throwVector + new Vector3(UnityEngine.Random.Range(-randomVector.x, randomVector.x),
			                                  UnityEngine.Random.Range(-randomVector.y, randomVector.y),
			                                  UnityEngine.Random.Range(-randomVector.z, randomVector.z));

			dice[i].rigidbody.AddForce(actualThrow);
			
			Vector3 torque = randomVector * 100;
			dice[i].rigidbody.AddTorque(new Vector3(UnityEngine.Random.Range(-torque.x, torque.x),
			                                  UnityEngine.Random.Range(-torque.y, torque.y),
			                                  UnityEngine.Random.Range(-torque.z, torque.z)));
		}
		StartCoroutine(reactivateRetainer());
	}
	
	private IEnumerator reactivateRetainer()
	{
		yield return new WaitForSeconds(0.15f);
		retainerWall.SetActive(true);
	}

	/// <summary>
	/// Returns the face whose local axis points within about 41° of world up (dot &gt; 0.75).
	/// Opposite faces sum to 7: forward up/down gives 3/4, right gives 2/5, and up gives 1/6.
	/// </summary>
	public int rollValue(GameObject die)
	{
		float forwardDot = Vector3.Dot(die.transform.forward, Vector3.up);
		if (forwardDot > 0.75f) {
			return 3;
		}
		if (forwardDot < -0.75f) {
			return 4;
		}
		float rightDot = Vector3.Dot(die.transform.right, Vector3.up);
		if (rightDot > 0.75f) {
			return 2;
		}
		if (rightDot < -0.75f) {
			return 5;
		}
		float upDot = Vector3.Dot(die.transform.up, Vector3.up);
		if (upDot > 0.75f) {
			return 1;
		}
		if (upDot < -0.75f) {
			return 6;
		}

		// If no axis is near vertical, the axis with the largest absolute dot wins. For example,
		// forward 0.6, right −0.7 and up 0.3 gives 5.
		int dotValue = 4;
		if(forwardDot > 0){
			dotValue = 3;
		}
		float testValue = forwardDot;
		if(Mathf.Abs(rightDot) > Mathf.Abs(testValue)){
			testValue = rightDot;
			dotValue = 2;
			if(rightDot < 0){
				dotValue = 5;
			}
		}
		if(Mathf.Abs(upDot) > Mathf.Abs(testValue)){
			testValue = upDot;
			dotValue = 1;
			if(upDot < 0){
				dotValue = 6;
			}
		}
		
		return dotValue;
	}

	public void setAllDiceColor(Color meshColor)
	{
		for(int i = 0; i < maxDice; ++i){
			setDiceColor(meshColor, i);
		}
	}

	/// <summary>
	/// Dice without a BBDie component are left unchanged.
	/// </summary>
	public void setDiceColor(Color meshColor, int index)
	{
		BBDie d = dice[index].GetComponent<BBDie>();
		if(d != null){
			d.setDieColor(meshColor);
		}
	}
}
