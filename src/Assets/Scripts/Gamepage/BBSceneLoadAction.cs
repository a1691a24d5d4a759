/*
 * Loads the named scene synchronously on touch, without the background scene loader.
 */
using UnityEngine;

public class BBSceneLoadAction : MonoBehaviour
{
	public string sceneToLoad;

	void doTouchUp()
	{
		Application.LoadLevel(sceneToLoad);
	}
}
