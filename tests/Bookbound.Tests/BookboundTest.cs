using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test is a new run of the player, with its saves, prefs and documents in a folder of its own
public abstract class BookboundTest : IDisposable
{
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "bookbound-test-" + Guid.NewGuid().ToString("N"));

	protected BookboundTest()
	{
		BookboundScenes.start(folder);
	}

	public void Dispose()
	{
		UnityHost.Reset();
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
	}

	// load a level the way the player does, and let its objects start
	protected void load(string level)
	{
		Application.LoadLevel(level);
		UnityHost.Frames(2);
	}

	protected static BBCharacter character { get { return BBGameController.instance.character; } }
	protected static BBUIPopupPanel popup { get { return BBUIPopupPanel.sharedPopupPanel; } }

	// press a popup button the way the UI does
	protected static void press(int button)
	{
		GameObject.Find("PopupPanel/Popup/PopupButton" + button).SendMessage("doTouchUp");
	}
}
