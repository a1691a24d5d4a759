using UnityEngine;

public class BBClipTextureLoader : BBClipEvent {
	public	UITexture	textureWidget;
	public	string		resourceName;
	public	bool		loadOnStart;
	
	public void Start() {		
		// Falls back to a UITexture on this object when none is assigned.
		if (textureWidget == null)
		{
			textureWidget = GetComponent<UITexture>();
		}	
		
		// Cleared so nothing shows until the full-size image is loaded.
		textureWidget.mainTexture = null;

		if (loadOnStart)
			OnClipTrigger();
	}

	public override void OnClipTrigger() {
       	textureWidget.mainTexture = null;
  		// find the full size sprite using the material as a return at the end
        BBResourceLoader.findFullRezImage(this, resourceName, textureWidget.material, 0, true);
	}
}
