/*
 * Keeps a reusable set of inactive word objects. Layout code takes a word, which gets its font,
 * size and text set here, and hands it back later instead of creating new objects. The single
 * scene instance is found lazily and preloads preloadBufferSize words on first access.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBWordPool : MonoBehaviour
{
	public GameObject wordPrefab;
	public Font currentFont;
	public float fontSize = 20.0f;
	public int preloadBufferSize = 100;

	List<BBLayoutWord> pool = new List<BBLayoutWord>();

	private static BBWordPool sharedInstance = null;
	
	public static BBWordPool instance
	{
		get {
			if(sharedInstance == null)
			{
				// Preloading happens here on first access, so the pool stays empty until some code
				// reads instance.
				sharedInstance = FindObjectOfType(typeof(BBWordPool)) as BBWordPool;
				if(sharedInstance == null)
				{
					Debug.Log("Could not locate a BBWordPool object. You have to have exactly one BBWordPool in the scene.");
					return null;
				}
				sharedInstance.preloadPool();
			}
			return sharedInstance;
		}
	}

	/// <summary>
	/// Any other style leaves currentFont unchanged.
	/// </summary>
	public void changeFont(BBTextStyle newStyle)
	{
		if(newStyle == BBTextStyle.NORMAL)
		{
			currentFont = BBFontController.instance.regularTextFont();
		}
		
		if(newStyle == BBTextStyle.BOLD)
		{
			currentFont = BBFontController.instance.boldTextFont();
		}
		
		if(newStyle == BBTextStyle.ITALIC)
		{
			currentFont = BBFontController.instance.italicTextFont(); 
		}
	}

	private void preloadPool()
	{
		for(int k = 0 ; k < preloadBufferSize ; k++)
		{
			addNewWordToPool();
		}

		changeFont(BBTextStyle.NORMAL);
	}

	private void addNewWordToPool()
	{
		GameObject newGameObject = (GameObject)GameObject.Instantiate(wordPrefab);
		newGameObject.transform.parent = this.transform;
		newGameObject.SetActive(false);
		
		BBLayoutWord newWord = newGameObject.GetComponent<BBLayoutWord>();
		newWord.cacheMesh();
		pool.Add(newWord);
	}

	public BBLayoutWord nextAvailableWord(string word)
	{
		// An empty pool grows by ten words at a time.
		if(pool.Count == 0)
		{
			for(int h = 0 ; h < 10 ; h++)
				addNewWordToPool();
		}

		BBLayoutWord availableWord = pool[0];
		pool.RemoveAt(0);
		availableWord.setMeshFont(currentFont);
		availableWord.name = word;
		availableWord.setFontSize(fontSize);
		availableWord.setContent(word);
		return availableWord;
	}

	public void returnWordsToPool(List<BBLayoutItem> words)
	{
		foreach(BBLayoutItem aWord in words)
		{
			returnWordToPool(aWord);
		}
	}

	public void returnWordToPool(BBLayoutItem word)
	{
		// Non-word layout items are not pooled and are left as they are.
		if(word.isWord == false)
			return;

		word.gameObject.SetActive(false);
		word.gameObject.transform.parent = this.transform;
		pool.Add(word as BBLayoutWord);
	}
}
