using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test is a new run of the player, with its saves, prefs and documents in a folder of its own
public abstract class BookboundTest : IDisposable
{
	/// <summary>
	/// A new GUID per test instance keeps every test's saves apart. Tests run one at a time because
	/// the engine host and the singletons are shared.
	/// </summary>
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "bookbound-test-" + Guid.NewGuid().ToString("N"));

	protected BookboundTest()
	{
		BookboundScenes.start(folder);
	}

	public void Dispose()
	{
		// The exceptions are copied before Reset clears them, and the folder is deleted before the
		// assert, so a failing test still cleans up after itself.
		System.Collections.Generic.List<Exception> thrown = new System.Collections.Generic.List<Exception>(UnityHost.exceptions);
		UnityHost.Reset();
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
		// a script that throws inside the engine's callbacks fails the test
		Assert.Empty(thrown);
	}

	// load a level the way the player does, and let its objects start
	protected void load(string level)
	{
		Application.LoadLevel(level);
		UnityHost.Frames(2);
	}

	// the main menu, the main book and a new character in section 1, as the book cover starts it
	protected void play()
	{
		load("MainMenu");
		BBGameController.loadMainBook();
		BBGameController.instance.resetCharacter();
		character.pickupItemWithID("CharacterFullyCreated", 1);
	}

	protected static BBCharacter character { get { return BBGameController.instance.character; } }
	protected static BBUIPopupPanel popup { get { return BBUIPopupPanel.sharedPopupPanel; } }

	// press a popup button the way the UI does
	protected static void press(int button)
	{
		GameObject.Find("PopupPanel/Popup/PopupButton" + button).SendMessage("doTouchUp");
	}
}
