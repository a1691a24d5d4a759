/*
 * Displays a single die model, tinting it with preset half-intensity colours and turning it to a
 * face value. setDieValue starts a coroutine that slerps the model's Euler angles toward
 * rotations[value − 1] over rotationTime.
 */
using UnityEngine;
using System.Collections;


public class BBDieViewer : MonoBehaviour
{

	public Vector3[] rotations;
	public GameObject model;
	public float rotationTime = 0.3f;
	public Color theColor = Color.grey;

	private void Start()
	{

	}
	public void setGreen()
	{
		setDieColor( new Color( 0, 0.5f, 0, 1 ) );
	}
	public void setRed()
	{
		setDieColor( new Color( 0.5f, 0, 0, 1 ) );
	}
	public void setWhite()
	{
		setDieColor( new Color( 0.5f, 0.5f, 0.5f, 1 ) );
	}
	public void setBlue()
	{
		setDieColor( new Color( 0, 0, 0.5f, 1 ) );
	}

	public void setDieColor(Color aColor)
	{
		model.renderer.material.color = aColor;
	}

	public void test1()
	{
		// Random.Range(1, 7) yields 1 to 6. test1 reschedules itself every 2 s without end once
		// called.
		setDieValue(UnityEngine.Random.Range(1, 7));
		Invoke("test1", 2.0f);
	}

	public void setDieValue(int dieValue)
	{
		StartCoroutine(moveToValue(dieValue, rotationTime));
	}

	private IEnumerator moveToValue(int dieValue, float time)
	{

		// rotations needs an entry for each value used; value 1 maps to index 0.
		Vector3 endAngle = rotations[dieValue - 1];
		Vector3 startAngle = model.transform.localEulerAngles;

		float fStartTime = Time.time;
		float fLerpLength = time;
		float fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
		// The loop ends on the first frame whose fraction exceeds 1. Vector3.Slerp clamps it, so
		// the last write lands exactly on endAngle.
		while ( fCurrLerp <= 1.0f ){
			fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
			model.transform.localEulerAngles = Vector3.Slerp( startAngle, endAngle, fCurrLerp );
			yield return null;
		}
	}

}
