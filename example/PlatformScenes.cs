// The host's part of the scenes for the platform scripts (cloud update, debug editor, page-button
// bars): the objects a scene would hold, built in code like BookboundScenes' levels.
using UnityEngine;

public static class PlatformScenes
{
	// the cloud update of the main menu: the progress bar and its growing part, the black backing,
	// the status label, and the books it checks on the server at bookURL
	public static BBCloudDownload cloudDownload(string bookURL, params CloudConfigSet[] books)
	{
		GameObject go = BookboundScenes.build("CloudDownload", null);
		BBCloudDownload cloud = go.AddComponent<BBCloudDownload>();
		if (bookURL != null) cloud.bookURL = bookURL;
		cloud.bookConfigSets = books;
		cloud.progressBar = BookboundScenes.child(go, "ProgressBar");
		cloud.progressObject = BookboundScenes.child(cloud.progressBar, "Progress");
		cloud.bigBlackThing = BookboundScenes.child(go, "BigBlackThing");
		cloud.statusLabel = BookboundScenes.label(go, "Status");
		cloud.progressBar.SetActive(false);
		cloud.bigBlackThing.SetActive(false);
		go.SetActive(true);
		return cloud;
	}

	// the debug editor of the game page, closed behind its "Editor" button
	public static BBEditorGUI debugEditor()
	{
		GameObject go = BookboundScenes.build("DebugEditor", null);
		go.AddComponent<BBEditorGUI>().windowIsOpen = false;
		go.SetActive(true);
		return go.GetComponent<BBEditorGUI>();
	}

	// the section editor: its skin, the section being edited, the raw JSON view and an "Add Link" button
	public static BBGUISectionEditor sectionEditor()
	{
		GameObject go = BookboundScenes.build("SectionEditor", null);
		go.AddComponent<BBGUIController>().skin = new GUISkin();
		BBGUISectionEditor editor = go.AddComponent<BBGUISectionEditor>();
		editor.section = go.AddComponent<BBEditableSection>();
		go.AddComponent<BBGUIRawJSONView>().editor = editor;
		go.AddComponent<BBGUIButton>();
		go.SetActive(true);
		return editor;
	}

	// the game page's button bars (top, cheat, bottom, the non-game bottom) and page dots
	public static BBButtonSlider pageButtons()
	{
		GameObject go = BookboundScenes.build("PageButtons", null);
		BBButtonSlider slider = go.AddComponent<BBButtonSlider>();
		slider.topButtons = BookboundScenes.child(go, "TopButtons");
		slider.cheatButtons = BookboundScenes.child(go, "CheatButtons");
		slider.bottomButtons = BookboundScenes.child(go, "BottomButtons");
		slider.bottomButtonsNonGame = BookboundScenes.child(go, "BottomButtonsNonGame");
		slider.pageMarker = BookboundScenes.child(go, "PageMarker");
		go.SetActive(true);
		return slider;
	}
}
