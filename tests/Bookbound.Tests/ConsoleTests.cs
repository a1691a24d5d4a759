/*
 * Drives the console as a player would: type sets Input.inputString and runs two frames, and
 * readLine reads one row of the text drawn into the console's pixel buffer. Row 0 is the prompt,
 * and higher rows hold older output, so a command's output sits just above the prompt and the
 * echoed command further up.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ConsoleTests : BookboundTest
{
	static string readLine(ConsolePixelBuffer buffer, int row) { return BookboundHost.consoleLine(buffer, row); }

	static void type(string text)
	{
		Input.inputString = text;
		UnityHost.Frames(2);
	}

	[Fact]
	public void TypingHelpDrawsTheHelpIntoTheConsoleTexture()
	{
		load("MainMenu");
		BookboundScenes.console();
		UnityHost.Frame();
		// three backticks open the console.
		type("```");
		ConsolePixelBuffer buffer = Object.FindObjectOfType<ConsolePixelBuffer>();
		Assert.NotNull(buffer);
		UnityHost.RunFor(2.5f);		// slid in, opening message shown

		type("help\n");
		// after help, row 0 is the empty prompt with its cursor, the help text fills rows 1 to 3,
		// the typed command sits at row 4 and the welcome message at row 5.
		Assert.Equal(">_", readLine(buffer, 0));
		Assert.Equal("PICKUP <GAMEID> [<QUANTITY>]: PICKUP THE ITEM QUANTITY = 1 IF LEFT OFF", readLine(buffer, 1).ToUpper());
		Assert.Equal("exit: this will close the console".ToUpper(), readLine(buffer, 3).ToUpper());
		Assert.Equal(">HELP", readLine(buffer, 4));
		Assert.Equal("WELCOME TO THE CONSOLE. TYPE 'HELP' FOR HELP.", readLine(buffer, 5).ToUpper());

		// the backspace removes the h, giving echo, and the quotes keep one two together as one
		// argument.
		type("ech\bho 'one two' three\n");
		Assert.Equal("ONE TWO THREE", readLine(buffer, 1));
		// a carriage return submits a line just as a newline does.
		type("xyzzy\r");
		Assert.Equal("DO NOT UNDERSTAND: XYZZY", readLine(buffer, 1));

		type("close\n");
		UnityHost.RunFor(2.5f);
		Assert.Null(Object.FindObjectOfType<ConsolePixelBuffer>());
		Assert.False(Object.FindObjectOfType<ConsoleOpener>().isOpen);
	}

	[Fact]
	public void OnAPhoneTheOnScreenKeyboardTypesIntoTheConsole()
	{
		// on Android the on-screen keyboard's text feeds the prompt.
		Application.platform = RuntimePlatform.Android;
		load("MainMenu");
		BookboundScenes.console();
		UnityHost.Frame();
		BBNotificationServer.instance.postNotification("BBConsoleOpenNotification");
		UnityHost.RunFor(2.5f);
		ConsolePixelBuffer buffer = Object.FindObjectOfType<ConsolePixelBuffer>();

		TouchScreenKeyboard.lastOpened.text = "help";
		UnityHost.Frames(2);
		Assert.Equal(">HELP_", readLine(buffer, 0));
	}

	[Fact]
	public void ALongPressOpensTheConsole()
	{
		load("MainMenu");
		BookboundScenes.console();
		GameObject corner = new GameObject("ConsoleCorner");
		corner.AddComponent<BBOpenConsole>();
		UnityHost.Frame();

		// a press of one second, then released, does not open the console; held for 3.5 seconds it
		// does.
		corner.SendMessage("OnPress", true);
		UnityHost.RunFor(1f);
		corner.SendMessage("OnPress", false);
		UnityHost.RunFor(3f);
		Assert.False(Object.FindObjectOfType<ConsoleOpener>().isOpen);

		corner.SendMessage("OnPress", true);
		UnityHost.RunFor(3.5f);
		Assert.True(Object.FindObjectOfType<ConsoleOpener>().isOpen);
	}

	[Fact]
	public void SpinSnowcrashAndFactoryResetActOnTheConsoleAndTheInstall()
	{
		play();
		BBGameController.instance.autoSave();
		load("GamePage");
		type("```");
		UnityHost.RunFor(2.5f);
		ConsolePixelBuffer buffer = Object.FindObjectOfType<ConsolePixelBuffer>();

		type("spin 2 10\n");
		UnityHost.RunFor(1f);
		// a second into spin 2 10 the buffer is tilted between 5 and 15 degrees, and it is back at
		// rest a second and a half later.
		Assert.InRange(buffer.transform.localEulerAngles.x, 5f, 15f);
		UnityHost.RunFor(1.5f);
		Assert.Equal(Vector3.zero, buffer.transform.localEulerAngles);

		Vector3 cameraAt = Camera.main.transform.localPosition;
		type("snowcrash 3\n");
		UnityHost.RunFor(2.5f);
		Assert.True(buffer.GetComponent<CubeSpinner>().enabled);
		// during snowcrash the spinner runs and the camera sits at z -8.5; afterwards both are
		// restored.
		Assert.Equal(new Vector3(0f, 0f, -8.5f), Camera.main.transform.localPosition);
		UnityHost.RunFor(1f);
		Assert.False(buffer.GetComponent<CubeSpinner>().enabled);
		Assert.Equal(cameraAt, Camera.main.transform.localPosition);

		type("factoryreset\n");
		UnityHost.RunFor(0.5f);
		Assert.StartsWith("This will sandblast your install", popup.contentsLabel.text);
		// confirming the popup clears PlayerPrefs and the documents directory and loads the Intro
		// scene.
		press(0);
		UnityHost.Frames(2);
		Assert.False(PlayerPrefs.HasKey("BBSkipIntro"));
		Assert.Empty(Directory.GetFiles(BBSystemHelper.documentsDirectory()));
		Assert.Equal("Intro", Application.loadedLevelName);
	}
}
