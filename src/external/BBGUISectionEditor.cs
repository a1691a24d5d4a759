using UnityEngine;

// the section being edited, as raw JSON
public class BBGUISectionEditor : MonoBehaviour {

	public BBEditableSection section;

	public string rawJSON () {
		return BBJSONParser.JsonEncode(section.contentChunks);
	}
}
