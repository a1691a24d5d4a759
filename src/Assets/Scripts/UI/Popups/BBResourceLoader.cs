using UnityEngine;
using System.Collections;

// loads a full-size image into a material, a moment after it is asked for
public class BBResourceLoader
{
	private static Texture sharedTexture = null;

	// imageName is a book image, in the current book's images directory
	public static void findFullRezImage(MonoBehaviour owner, string imageName, Material target, float delay)
	{
		findFullRezImage(owner, imageName, target, delay, false);
	}

	// with resourcePath, imageName is a path under Resources
	public static void findFullRezImage(MonoBehaviour owner, string imageName, Material target, float delay, bool resourcePath)
	{
		string path = imageName;
		if (!resourcePath) {
			path = BBGameController.instance.book.imagesDirectory() + imageName;
		}
		owner.StartCoroutine(loadImage(path, target, delay));
	}

	private static IEnumerator loadImage(string path, Material target, float delay)
	{
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}

		Texture texture = Resources.Load(path) as Texture;
		if (texture == null) {
			Debug.Log("CANNOT FIND IMAGE: " + path);
			yield break;
		}
		sharedTexture = texture;
		target.mainTexture = texture;
	}

	public static void resetSharedTexture()
	{
		sharedTexture = null;
		Resources.UnloadUnusedAssets();
	}
}
