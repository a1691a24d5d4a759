/*
 * A MonoBehaviour whose OnGUI hook draws nothing.
 */
using UnityEngine;

public class BBEditorController : MonoBehaviour {
	
	void OnGUI()
	{
    }
}
