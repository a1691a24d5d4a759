/*
 * Pools spacer sprites and places them with rotating textures during section layout. clearSpacers
 * hides every pooled spacer and rewinds the pool. showTextureAtPoint then takes the next spacer,
 * creating one only when the pool runs out, and assigns it the next texture in turn. Texture order
 * carries on between sections but restarts at the same point when the same section is laid out
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BBSpacerController : MonoBehaviour 
{
	private static BBSpacerController sharedInstance = null;
	/// <summary>
	/// Found on first use and cached; returns null when the scene has none.
	/// </summary>
	public static BBSpacerController instance
	{
		get
		{
			if(sharedInstance == null)
			{
				sharedInstance = FindObjectOfType(typeof(BBSpacerController)) as BBSpacerController;		
				if(sharedInstance == null)
				{
					Debug.Log("Could not locate a BBSpacerController object. You have to have exactly one BBSpacerController in the scene.");
					return null;
				}
			}
			return sharedInstance;
		}
	}

	public GameObject spacerPrefab;
	public Texture2D[] spacerTextures;
	public Texture2D[] altSpacerTextures;

	public float spacerSizeX = 400.0f;
	public float spacerSizeY = 156.0f;

	int textureIndex = 0;
	int startingTextureIndex = 0;
	int spacerIndex = 0;

	int sectionID = 0;

	List<GameObject> spacers = new List<GameObject>();

	/// <summary>
	/// A repeat call for the same section rewinds the texture index, so a reflow puts the same
	/// textures in the same places.
	/// </summary>
	public void clearSpacers(int newSection)
	{
		// restart tile cache on new sections
		if(newSection != sectionID)
		{
			startingTextureIndex = textureIndex;
		}
		else
		{
			textureIndex = startingTextureIndex;
		}

		sectionID = newSection;

		foreach(GameObject go in spacers)
		{
			go.SetActive(false);
		}
		spacerIndex = 0;
	}

	public void showTextureAtPoint(Vector3 position, GameObject parent)
	{
		if(spacerTextures.Length == 0)
		{
			return;
		}

		// This call comes before size is built because creating a new spacer can load spacerSizeX
		// and spacerSizeY from config.
		GameObject nextSpacer = this.nextSpacer();
		Vector3 size = new Vector3(spacerSizeX, spacerSizeY, 1.0f);
		nextSpacer.SetActive(true);
		nextSpacer.transform.parent = parent.transform;
		nextSpacer.renderer.material.mainTexture = randomTexture();
		nextSpacer.transform.localPosition = position;
		// The final scale is the configured size times the orientation's aspect scale, and it
		// replaces the scale set at creation.
		nextSpacer.transform.localScale = size * BBOrientationController.instance.aspectScale;
	}

	/// <summary>
	/// The order is round-robin, not random: the index advances before it is read, so with three
	/// textures and index 0 the calls return 1, 2, 0, 1.
	/// </summary>
	public Texture2D randomTexture()
	{
		textureIndex++;

		if(textureIndex >= spacerTextures.Length)
		{
			textureIndex = 0;
		}

		if(PlayerPrefs.GetInt("BBSkinMode", 0) == 0)
		{
			return spacerTextures[textureIndex];
		}
		else
		{
			// The alt array is read at the same index, from 0 up to spacerTextures.Length - 1.
			return altSpacerTextures[textureIndex];
		}
	}

	public GameObject nextSpacer()
	{
		// Pooled spacers are reused in order until the pool is used up.
		if(spacerIndex >= spacers.Count)
		{
			// replace defaults if there are values
			if(BBConfigManager.instance.containsKey("spacerSizeX"))
			{
				spacerSizeX = BBConfigManager.instance.floatForKey("spacerSizeX");
			}

			if(BBConfigManager.instance.containsKey("spacerSizeY"))
			{
				spacerSizeY = BBConfigManager.instance.floatForKey("spacerSizeY");
			}

			GameObject newSpacer = (GameObject)Instantiate(spacerPrefab);
			newSpacer.transform.parent = transform;
			Vector3 sizeValues = newSpacer.transform.localScale;
			sizeValues.x = spacerSizeX;
			sizeValues.y = spacerSizeY;
			newSpacer.transform.localScale = sizeValues;
			spacers.Add(newSpacer);
			spacerIndex++;

			return newSpacer;
		}
		else
		{
			return spacers[spacerIndex++];
		}
	}
}
