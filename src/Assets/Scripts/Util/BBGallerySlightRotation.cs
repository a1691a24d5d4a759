/*
 * Tilts the object by a random z angle between -angleRange and angleRange; rotateNow re-rolls the
 * tilt from the editor.
 */
using UnityEngine;

public class BBGallerySlightRotation : MonoBehaviour {
	
	public float		angleRange=3f;
	public bool rotateNow;
	
	void OnDrawGizmos () {
		if(rotateNow==false) return;
		rotateNow=false;
		Start();
	}
	
	void Start () {
		float	spriteAngle = Random.Range(-angleRange,angleRange);
		Vector3 localAngles		= transform.localEulerAngles;
		localAngles.z			= spriteAngle;
		transform.localEulerAngles = localAngles;
	}
}
