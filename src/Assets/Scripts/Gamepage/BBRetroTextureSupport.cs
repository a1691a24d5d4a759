/*
 * Switches between a normal and a retro skin based on the BBSkinMode preference, where 0 means
 * normal and any other value means retro. Each skin swaps the main texture on the listed materials
 * and activates one object group while deactivating the other. Start registers for BBSkinDidChange
 * and applies the current mode at once. With notifyOnChange set, each switch also clears the image
 * cache and reflows the section.
 */
using UnityEngine;

[System.Serializable]
public class BBRetroMaterialSet
{
	public Material materialToChange;
	public Texture retroTexture;
	public Texture normalTexture;
}

public class BBRetroTextureSupport : MonoBehaviour 
{
	public BBRetroMaterialSet[] materialsToChange;
	public GameObject[] retroObjects;
	public GameObject[] normalObjects;
	public bool notifyOnChange = true; // once the skin has been updated, re-layout sections to ensure that images are the right size


	void Start()
	{
		BBNotificationServer.instance.addObserver(this.gameObject, "BBSkinDidChange");
		BBSkinDidChange(); // make sure everything is properly flipped over to the current settings (needed for swapping)
	}


	// for testing
	public void test()
	{
		int swapMode = PlayerPrefs.GetInt("BBSkinMode", 0);

		if(swapMode == 0)
		{
			swapMode = 1;
		}
		else
		{
			swapMode = 0;
		}

		PlayerPrefs.SetInt("BBSkinMode", swapMode);
		BBSkinDidChange();

		// Each call schedules the next, so once started this flips the skin every 2.5 seconds
		// indefinitely.
		Invoke("test", 2.5f);
	}

	public void BBSkinDidChange()
	{
		if(PlayerPrefs.GetInt("BBSkinMode", 0) == 0)
		{
			setNormalSkin();
		}
		else
		{
			setRetroSkin();
		}

		if(notifyOnChange)
		{
			// This needs a BBMasterLayout in the scene whenever notifyOnChange is set.
			BBMasterLayout master = FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout;
			master.imageManager.clearCache();
			master.setSectionNeedsReflow();
		}
	}

	public void setNormalSkin()
	{
		foreach(BBRetroMaterialSet materialSet in materialsToChange)
		{
			// Setting mainTexture on a shared Material changes it for every renderer that uses
			// that material.
			materialSet.materialToChange.mainTexture = materialSet.normalTexture;
		}

		adjustAllActive(retroObjects, false);
		adjustAllActive(normalObjects, true);
	}

	public void setRetroSkin()
	{
		foreach(BBRetroMaterialSet materialSet in materialsToChange)
		{
			materialSet.materialToChange.mainTexture = materialSet.retroTexture;
		}

		adjustAllActive(normalObjects, false);
		adjustAllActive(retroObjects, true);
	}

	public void adjustAllActive(GameObject[] list, bool active)
	{
		foreach(GameObject go in list)
		{
			go.SetActive(active);
		}
	}

}
