// The host's side of a run of the player: it starts the app the way the player does, delivers what
// the player types (a tap on a named object, a page turn, a line typed into the console or into a
// popup's field) and describes what the player then sees.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public class BookboundHost
{
	readonly TextWriter output;
	// the time the host lets pass after each input, for fades, flips and slides to end
	public float settleSeconds = 4f;

	public BookboundHost(TextWriter output) { this.output = output; }

	// the first level (its sound effects stay for the run), then Continue from the main menu; a new
	// player opens the book at its cover and starts it
	public void boot()
	{
		// Intro loads first so its sound effects exist for the rest of the run.
		Application.LoadLevel("Intro");
		UnityHost.Frames(2);
		Application.LoadLevel("MainMenu");
		UnityHost.Frames(2);
		UICamera.Tap(GameObject.Find("MainMenu/ContinueButton"), Vector2.zero);
		settle();
		// Only a player with no book in progress lands on the cover from Continue; the others are
		// already on their page.
		if (Application.loadedLevelName == "BookCover")
		{
			GameObject start = withComponent("BBLoadBookAction");
			if (start != null) tap(start);
			settle();
		}
	}

	// lets the time pass; an achievement popup that comes up meanwhile is printed once, as it is gone by the end
	bool achievementUp;
	void settle()
	{
		// Ending half a frame early stops float drift from adding one frame: with 0.02 s frames, 4
		// s gives 200 frames, never 201.
		for (float end = Time.time + settleSeconds - UnityHost.frameTime * 0.5f; Time.time < end; )
		{
			UnityHost.Frame();
			GameObject popup = GameObject.Find("BBAchievementPopup");
			// At or above 0.01 scale counts as up; the popup rests at 0.001 when hidden.
			bool up = popup != null && popup.transform.localScale.x >= 0.01f;
			// Printed only as the popup comes up, so a popup that stays up across frames prints
			// once.
			if (up && !achievementUp) output.WriteLine("* " + popup.GetComponent<BBAchievementPopup>().achievementLabel.text);
			achievementUp = up;
		}
	}

	// one typed line; false when the player quits
	public bool run(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		// A blank line does nothing and lets no time pass.
		if (words.Length == 0) return true;
		string rest = words.Length > 1 ? words[1] : "";
		// Commands are matched in any case; any other line goes whole to the console.
		switch (words[0].ToLower())
		{
			case "quit":
				return false;
			case "next":
				BBNotificationServer.instance.postNotification("BBFlipForward");
				break;
			case "prev":
				BBNotificationServer.instance.postNotification("BBFlipBackward");
				break;
			case "type":
				// Only the popup's field text is set; nothing is submitted.
				if (BBUIPopupPanel.sharedPopupPanel != null) BBUIPopupPanel.sharedPopupPanel.inputLabel.text = rest;
				break;
			case "click":
				GameObject target = find(rest);
				// An unknown name lets no time pass.
				if (target == null) { output.WriteLine("Nothing here is called " + rest + "."); return true; }
				tap(target);
				break;
			default:
				foreach (string answer in console(line)) output.WriteLine("console: " + answer);
				break;
		}
		settle();
		return true;
	}

	// "name" or "name n": the nth object of that name that the player can reach (the page holds many Autoplay_activeLink)
	static GameObject find(string what)
	{
		string[] parts = what.Split(' ');
		int n;
		string name = what;
		// Only a last word that is a number counts as the index: "Autoplay_activeLink 2" gives the
		// second one; a lone number is a name.
		if (parts.Length > 1 && int.TryParse(parts[parts.Length - 1], out n)) name = what.Substring(0, what.LastIndexOf(' '));
		else n = 1;
		List<GameObject> named = new List<GameObject>();
		// A name with a slash is also matched by its path.
		GameObject byPath = name.Contains("/") ? GameObject.Find(name) : null;
		foreach (GameObject go in shown()) if (go.name == name || go == byPath) named.Add(go);
		// n counts from 1; out of range gives null.
		return n >= 1 && n <= named.Count ? named[n - 1] : null;
	}

	// what the engine and NGUI deliver for a tap, by the messages the object's components answer:
	// the touch a BBStandaloneButton turns into doTouchUp, and NGUI's press and click
	static void tap(GameObject target)
	{
		// doTouchUp goes straight in, as a BBStandaloneButton would turn a touch into it.
		if (answers(target, "doTouchUp")) target.SendMessage("doTouchUp");
		// The NGUI tap also goes to anything without doTouchUp, so an object that answers neither
		// still gets a tap.
		if (answers(target, "OnClick") || answers(target, "OnPress") || !answers(target, "doTouchUp")) UICamera.Tap(target, Vector2.zero);
	}

	static bool answers(GameObject target, string message)
	{
		// Each component is walked from its own type up to MonoBehaviour, one declaring class at a
		// time, so inherited handlers count but MonoBehaviour's own members do not.
		foreach (Component c in target.GetComponents(typeof(MonoBehaviour)))
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				if (t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null) return true;
		return false;
	}

	static GameObject withComponent(string type)
	{
		// The first one in the order shown() gives.
		foreach (GameObject go in shown()) if (go.GetComponent(type) != null) return go;
		return null;
	}

	// what the player can reach: with the popup up, its buttons; else the live objects, link buttons only on the
	// visible lines, in the order the page lists them (left to right, top to bottom)
	static List<GameObject> shown()
	{
		List<GameObject> all = new List<GameObject>();
		BBUIPopupPanel popup = BBUIPopupPanel.sharedPopupPanel;
		if (popup != null && popup.isShowing)
		{
			// With the popup up, only its buttons can be reached.
			foreach (BBPopupButtonAction button in popup.popupRoot.GetComponentsInChildren<BBPopupButtonAction>()) all.Add(button.gameObject);
			return all;
		}
		foreach (BBMultiPassLayoutLine line in visibleLines())
			foreach (BBLayoutItem item in items(line)) if (item is BBLayoutImage) all.Add(item.gameObject);
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
			if (((Transform)o).GetComponent<BBLayoutImage>() == null) all.Add(((Transform)o).gameObject);
		return all;
	}

	// the buttons besides the links and the popup's: objects with a label that answer a tap
	static List<string> buttons()
	{
		List<string> names = new List<string>();
		foreach (GameObject go in shown())
		{
			bool labelled = false;
			// Only an active direct child with a label marks the object.
			foreach (Transform part in go.transform) labelled |= part.gameObject.activeSelf && (part.GetComponent<UILabel>() != null || part.GetComponent<TextMesh>() != null);
			// Each name is listed once, however many objects share it.
			if (labelled && go.GetComponent<BBLayoutImage>() == null && go.GetComponent<BBPopupButtonAction>() == null && !names.Contains(go.name)
				&& (answers(go, "doTouchUp") || answers(go, "OnClick") || answers(go, "OnPress"))) names.Add(go.name);
		}
		return names;
	}

	// the panels whose labels the player reads while they are up (not smashed to a dot): the inventory, the fight sheets,
	// the achievement wall and the gallery
	static readonly string[] panels = { "Page/Inventory", "Page/FFCombatSheet", "Page/HoHCombatSheet", "Page/ZombatSheet", "Page/GACombatSheet", "/AchievementWall", "/Gallery" };

	// ---- the console: a typed line goes in as keystrokes; its answers are read back from the screen ----
	List<string> console(string line)
	{
		ConsoleOpener opener = UnityEngine.Object.FindObjectOfType<ConsoleOpener>();
		List<string> answers = new List<string>();
		if (opener == null) { answers.Add("(no console in this scene)"); return answers; }
		if (!opener.isOpen)
		{
			BBNotificationServer.instance.postNotification("BBConsoleOpenNotification");
			UnityHost.RunFor(1f);
		}
		ConsolePixelBuffer screen = UnityEngine.Object.FindObjectOfType<ConsolePixelBuffer>();
		// The trailing newline ends the line, so the console runs it.
		Input.inputString = line + "\n";
		UnityHost.Frames(2);
		// The scan stops at the echo as the screen shows it: ">" and the line upper-cased.
		string echo = ">" + line.ToUpper();
		// Row 0 is never read; if no echo turns up, every other row is returned.
		for (int row = 1; row < screen.rows; row++)
		{
			string text = consoleLine(screen, row);
			if (text == echo) break;
			// Inserting at the front reverses the rows, so the row next to the echo comes first.
			answers.Insert(0, text);
		}
		return answers;
	}

	// the text on one line of the console's screen, read from the 5x7 glyph cells of its texture
	public static string consoleLine(ConsolePixelBuffer buffer, int row)
	{
		byte[] font = (byte[])typeof(ConsolePixelBuffer).GetField("fontData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Texture2D texture = (Texture2D)buffer.renderer.material.mainTexture;
		// With a margin of 1, row 2 starts at 1 + 2 * (7 + 1) = 17.
		int y = buffer.margin + row * (7 + buffer.margin);
		StringBuilder text = new StringBuilder();
		// Each cell is 5 wide plus the character space; reading stops at the texture's edge or at
		// the column count.
		for (int x = buffer.margin; x + 5 < texture.width && text.Length < buffer.columns; x += 5 + buffer.characterSpace)
		{
			byte[] cell = new byte[5];
			for (int i = 0; i < 5; i++)
				for (int bit = 0; bit < 7; bit++)
					if (texture.GetPixel(x + i, y + bit) == buffer.foregroundColor) cell[i] |= (byte)(0x40 >> bit);
			char found = ' ';
			// Glyph c stands for character 32 + c; glyph 0 is never matched, and an unmatched cell
			// reads as a space.
			for (int c = 1; c * 5 < font.Length; c++)
				if (font[c * 5] == cell[0] && font[c * 5 + 1] == cell[1] && font[c * 5 + 2] == cell[2] && font[c * 5 + 3] == cell[3] && font[c * 5 + 4] == cell[4]) { found = (char)(32 + c); break; }
			text.Append(found);
		}
		return text.ToString().TrimEnd();
	}

	// ---- what the player sees ----
	static BBMasterLayout layout { get { return UnityEngine.Object.FindObjectOfType<BBMasterLayout>(); } }

	// the laid-out lines in the page camera's view, top to bottom, left column first
	public static List<BBMultiPassLayoutLine> visibleLines()
	{
		List<BBMultiPassLayoutLine> shownLines = new List<BBMultiPassLayoutLine>();
		if (layout == null) return shownLines;
		Camera camera = layout.pageFlipper.pageCamera;
		foreach (BBMultiPassLayoutLine line in UnityEngine.Object.FindObjectsOfType<BBMultiPassLayoutLine>())
		{
			// Lines with no words are left out.
			if (!line.hasAtLeastOneWord) continue;
			Vector3 v = camera.WorldToViewportPoint(line.transform.position);
			// Only the line's own position is tested, against the 0 to 1 viewport.
			if (v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f) shownLines.Add(line);
		}
		// Ordered by x, then by y from the top down; x must be exactly equal for two lines to
		// count as one column.
		shownLines.Sort((a, b) => a.transform.position.x != b.transform.position.x ? a.transform.position.x.CompareTo(b.transform.position.x) : b.transform.position.y.CompareTo(a.transform.position.y));
		return shownLines;
	}

	// a line's words and link buttons, left to right
	public static List<BBLayoutItem> items(BBMultiPassLayoutLine line)
	{
		List<BBLayoutItem> found = new List<BBLayoutItem>(line.GetComponentsInChildren<BBLayoutItem>());
		// Parked links are not on the page.
		found.RemoveAll(i => i.name == "parkedLink");
		found.Sort((a, b) => a.transform.localPosition.x.CompareTo(b.transform.localPosition.x));
		return found;
	}

	public static string lineText(BBMultiPassLayoutLine line)
	{
		// Words show their text, any other item its name in brackets.
		return string.Join(" ", items(line).ConvertAll(i => i is BBLayoutWord ? ((BBLayoutWord)i).textMesh.text : "[" + i.name + "]"));
	}

	public void print()
	{
		output.WriteLine();
		if (layout != null && BBGameController.instance.section != null)
		{
			output.WriteLine("== Section " + BBGameController.instance.section.displayID + " ==");
			foreach (BBMultiPassLayoutLine line in visibleLines()) output.WriteLine(lineText(line));
			output.WriteLine("-- page " + (layout.pageFlipper.pageIndex + 1) + " of " + layout.pageCount + " --");
			Dictionary<string, int> counts = new Dictionary<string, int>();
			foreach (BBMultiPassLayoutLine line in visibleLines())
				foreach (BBLayoutItem item in items(line))
				{
					BBStoryLinkAction action = item.GetComponent<BBStoryLinkAction>();
					if (action == null || action.storyLink == null) continue;
					int n;
					// Numbered per name in the same line and item order that find() walks, so
					// "click name n" reaches this link.
					counts.TryGetValue(item.name, out n);
					counts[item.name] = ++n;
					output.WriteLine("  click " + item.name + " " + n + ": " + string.Join(" ", action.storyLink.linkWords.ToArray()));
				}
		}
		else output.WriteLine("== " + Application.loadedLevelName + " ==");
		foreach (string path in panels)
		{
			GameObject panel = GameObject.Find(path);
			// Panels smashed below 0.01 scale are not up, so they are skipped.
			if (panel == null || panel.transform.localScale.x < 0.01f) continue;
			List<string> texts = new List<string>();
			foreach (UILabel label in panel.GetComponentsInChildren<UILabel>()) if (label.text.Length > 0) texts.Add(label.text.Replace("\n", " "));
			output.WriteLine("[" + panel.name + "] " + string.Join(" | ", texts.ToArray()));
		}
		List<string> tappable = buttons();
		if (tappable.Count > 0) output.WriteLine("  buttons: " + string.Join(" ", tappable.ToArray()));
		BBUIPopupPanel popup = BBUIPopupPanel.sharedPopupPanel;
		if (popup != null && popup.isShowing)
		{
			output.WriteLine("+-- popup: " + popup.contentsLabel.text.Replace("\n", "\n|   "));
			if (popup.inputLabel.gameObject.activeSelf) output.WriteLine("|   (type <text>: " + popup.inputLabel.text + ")");
			for (int i = 0; i < popup.buttonCount; i++)
				output.WriteLine("|   click PopupButton" + i + ": " + GameObject.Find("PopupPanel/Popup/PopupButton" + i + "/Label").GetComponent<UILabel>().text);
		}
	}
}
