/*
 * Each frame pushes a line of random text into the ConsolePixelBuffer on the same object, fetched
 * on first use. The line is as wide as the buffer's columns. The object also spins about its
 * diagonal at speed degrees per second.
 */
using UnityEngine;

public class CubeSpinner : MonoBehaviour
{
	public float speed = 5f;

	private ConsolePixelBuffer pixelBuffer;

	private string testString = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuv()[]{},./;:01234567890-";

	private void Update()
	{
		if(pixelBuffer == null){
			pixelBuffer = GetComponent<ConsolePixelBuffer>();
		}
		pixelBuffer.pushLine(randomString(pixelBuffer.columns));
		transform.Rotate(Vector3.one, speed * Time.deltaTime);
	}

	private string randomString(int length)
	{
		string theString = string.Empty;
		for(int i = 0; i < length; ++i){
			// About half the characters are spaces; the rest are drawn uniformly from testString.
			if(Random.value > 0.5){
				theString += " ";
			}else{
				int theCharacter = Random.Range(0, testString.Length);
				theString += testString.Substring(theCharacter, 1);
			}
		}
		return  theString;
	}
}
