/*
 * Scene singleton that maps sprite names to frame records and materials read from JSON sheets.
 * Each TexturePackerData pairs a sheet's text with its material. loadDataForSheet copies every
 * entry under "frames" into both maps, so a name in a later sheet replaces the earlier one. The
 * first access to instance loads only packerData[0]; other sheets need an explicit
 * loadDataForSheet call.
 */
using UnityEngine;
using System.Collections;

public class BBTexturePackerAtlasManager : MonoBehaviour
{
	[System.Serializable]
	public	class	TexturePackerData {
		public	TextAsset	textFile;
		public	Material	material;
	}
	
	public	TexturePackerData[]		packerData;
	public	float	size = 1024;
	
	private	Hashtable	spriteData = new Hashtable();
	private	Hashtable	spriteToTextureMap = new Hashtable();
	/// <summary>
	/// Unity's == null also holds for a destroyed object, so the getter searches the scene again
	/// after the cached manager is destroyed.
	/// </summary>
	private static BBTexturePackerAtlasManager sharedInstance = null;
	public static BBTexturePackerAtlasManager instance
    {
        get
		{
            if (sharedInstance == null)
            {
                sharedInstance = FindObjectOfType(typeof(BBTexturePackerAtlasManager)) as BBTexturePackerAtlasManager;               
                if (sharedInstance == null)
                {
                    Debug.Log("Could not locate a BBTexturePackerAtlasManager object. You have to have exactly one BBTexturePackerAtlasManager in the scene.");
                    // Callers such as BBTexturePackerSprite dereference the result directly, so a
                    // missing manager shows up there as a NullReferenceException.
                    return null;
                }
				
                // load the first sheet since it's the 'always loaded' one.
                sharedInstance.loadMetaData();
            }
            return sharedInstance;
        }
    }
	
	void loadMetaData() {
		loadDataForSheet(packerData[0]);
	}
	
	public void loadDataForSheet(TexturePackerData dataRecord) {
		Hashtable json = (Hashtable)BBJSONParser.JsonDecode(dataRecord.textFile.text);		
		Hashtable frames = (Hashtable)json["frames"];
		
		foreach(string key in frames.Keys) {
			spriteData[key] = frames[key];			
			spriteToTextureMap[key] = dataRecord.material;
		}
	}
	
	public Material materialForSprite(string key) {
		return (spriteToTextureMap[key] as Material);
	}
	
	public Hashtable recordForSprite(string key) {
		
		if (spriteData == null)
		{
			Debug.Log("frames is null:" + key);
		}
		
		if (!spriteData.ContainsKey(key))
			return null;
		
		return (spriteData[key] as Hashtable);
	}

}
