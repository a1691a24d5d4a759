/*
 * Drives the debug editor through clicks from the host, checking GUI.drawn, the lines the last
 * frame drew: picking up an item, hiding back buttons, jumping to a section, narrowing
 * configuration keys and showing a section's raw JSON. A state change shows in GUI.drawn only
 * after a frame has drawn it.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class EditorTests : BookboundTest
{
	// the host clicks a button of the immediate-mode GUI, and a frame draws it
	static void click(string label) { GUI.Click(label); UnityHost.Frame(); }

	[Fact]
	public void TheDebugEditorOpensPicksUpItemsTurnsToASectionAndTogglesBackButtons()
	{
		play();
		load("GamePage");		// the page holds the editor, closed behind its button
		Assert.Contains("Button: Editor", GUI.drawn);

		click("Editor");
		click("Inventory");
		Assert.Contains("Box: Debug Editor", GUI.drawn);
		Assert.Contains("Label: Sword(0)", GUI.drawn);
		// The pickup button acts on the book's first game ID, so the quantity is checked against
		// that ID and not a fixed name.
		string first = (string)BBGameController.instance.book.allGameIDs()[0];
		click("pickup");
		Assert.Equal(1, character.inventoryItemQuantity(first));
		// One more frame is needed before the new quantity shows among the drawn labels.
		UnityHost.Frame();
		Assert.Contains("Label: " + first + "(1)", GUI.drawn);

		click("Hide Back Buttons");
		Assert.Equal(0, PlayerPrefs.GetInt("BBShowBackButtons"));
		Assert.Contains("Label: Back buttons are hidden.", GUI.drawn);

		click("Go To Section");
		GUI.Type("5");
		click("GO!");
		// The turn to a new section plays out over time, so two seconds pass before the section
		// and the closed editor are checked.
		UnityHost.RunFor(2f);
		Assert.Equal(5, BBGameController.instance.section.sectionID);
		Assert.DoesNotContain("Box: Debug Editor", GUI.drawn);
	}

	[Fact]
	public void TheConfigurationPaneListsTheKeysTheSearchNarrowsTo()
	{
		play();
		PlatformScenes.debugEditor();
		UnityHost.Frame();
		click("Editor");
		click("Configuration");
		Assert.Contains("Label: gamebookPrefix", GUI.drawn);

		GUI.Type("quit note");
		UnityHost.Frame();
		// The search keeps only the keys that contain the typed words, which leaves these three
		// quit-note keys in this order.
		Assert.Equal(new[] { "unity quit note", "unity quit note no", "unity quit note yes" },
			GUI.drawn.FindAll(line => line.StartsWith("Label: unity")).ConvertAll(line => line.Substring(7)).ToArray());
		Assert.DoesNotContain("Label: gamebookPrefix", GUI.drawn);
	}

	[Fact]
	public void TheRawJSONViewShowsTheEditedSectionsRecords()
	{
		play();
		BBGUISectionEditor editor = PlatformScenes.sectionEditor();
		Heard heard = editor.gameObject.AddComponent<Heard>();
		editor.section.reloadSectionContent(BBGameController.instance.book, 2);
		UnityHost.Frame();
		string json = GUI.drawn.Find(line => line.StartsWith("TextArea: "));
		// Past its ten-character "TextArea: " prefix, the JSON decodes to one entry for each token
		// of section 2.
		Assert.Equal(BBGameController.instance.book.sectionTokensWithID(2).Count, ((ArrayList)BBJSONParser.JsonDecode(json.Substring(10))).Count);
		Assert.Contains("In a ditch beside the road", json);

		click("Add Link");
		Assert.Equal(new[] { "buttonDidPress" }, heard.names.ToArray());
	}
}
