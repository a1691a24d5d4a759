/*
 * At Start, creates maxDice dice and shadows from the prefabs at the matching index and names the
 * dice die0, die1 and so on. Both prefab arrays need at least maxDice entries.
 */
using UnityEngine;

public class BBDiceLookManager : MonoBehaviour
{

	public GameObject[] dicePrefabs;
	public GameObject[] shadowPrefabs;

	private GameObject[] dice;
	private GameObject[] diceShadows;

	public Vector3 shadowStartingScale;
	public int maxDice = 6;

	private void Start()
	{
		dice = new GameObject[maxDice];
		diceShadows = new GameObject[maxDice];
		for(int i = 0; i < maxDice; ++i){
			dice[i] = (GameObject)Instantiate(dicePrefabs[i]);
			dice[i].name = "die" + i;
			diceShadows[i] = (GameObject)Instantiate(shadowPrefabs[i]);
		}
	}

}
