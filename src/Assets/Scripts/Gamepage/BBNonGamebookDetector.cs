using UnityEngine;

/// <summary>
/// Destroys its object at start depending on the book mode: setting both flags removes it in either
/// mode, and clearing both keeps it.
/// </summary>
public class BBNonGamebookDetector : MonoBehaviour 
{
	public bool destroyIfGameBook = false;
	public bool destroyIfNotGameBook = true;

	void Start()
	{
		if(destroyIfNotGameBook)
		{
			if(BBGameController.instance.nonGameBook)
			{
				Destroy(this.gameObject);
			}
		}

		if(destroyIfGameBook)
		{
			if(!BBGameController.instance.nonGameBook)
			{
				Destroy(this.gameObject);
			}
		}
	}
}
