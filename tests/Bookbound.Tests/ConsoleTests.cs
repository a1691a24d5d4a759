using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

public class ConsoleTests : BookboundTest
{
	// the text drawn on one line of the console's texture, read back from the 5x7 glyph cells
	static string readLine(ConsolePixelBuffer buffer, int row)
	{
		byte[] font = (byte[])typeof(ConsolePixelBuffer).GetField("fontData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Texture2D texture = (Texture2D)buffer.renderer.material.mainTexture;
		int y = buffer.margin + row * (7 + buffer.margin);
		StringBuilder text = new StringBuilder();
		for (int x = buffer.margin; x + 5 < texture.width && text.Length < buffer.columns; x += 5 + buffer.characterSpace)
		{
			byte[] cell = new byte[5];
			for (int i = 0; i < 5; i++)
				for (int bit = 0; bit < 7; bit++)
					if (texture.GetPixel(x + i, y + bit) == buffer.foregroundColor) cell[i] |= (byte)(0x40 >> bit);
			char found = ' ';
			for (int c = 1; c * 5 < font.Length; c++)
				if (font[c * 5] == cell[0] && font[c * 5 + 1] == cell[1] && font[c * 5 + 2] == cell[2] && font[c * 5 + 3] == cell[3] && font[c * 5 + 4] == cell[4]) { found = (char)(32 + c); break; }
			text.Append(found);
		}
		return text.ToString().TrimEnd();
	}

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
		type("```");
		ConsolePixelBuffer buffer = Object.FindObjectOfType<ConsolePixelBuffer>();
		Assert.NotNull(buffer);
		UnityHost.RunFor(2.5f);		// slid in, opening message shown

		type("help\n");
		Assert.Equal(">_", readLine(buffer, 0));
		Assert.Equal("PICKUP <GAMEID> [<QUANTITY>]: PICKUP THE ITEM QUANTITY = 1 IF LEFT OFF", readLine(buffer, 1).ToUpper());
		Assert.Equal("exit: this will close the console".ToUpper(), readLine(buffer, 3).ToUpper());
		Assert.Equal(">HELP", readLine(buffer, 4));
		Assert.Equal("WELCOME TO THE CONSOLE. TYPE 'HELP' FOR HELP.", readLine(buffer, 5).ToUpper());

		type("ech\bho 'one two' three\n");
		Assert.Equal("ONE TWO THREE", readLine(buffer, 1));
		type("xyzzy\r");
		Assert.Equal("DO NOT UNDERSTAND: XYZZY", readLine(buffer, 1));

		type("close\n");
		UnityHost.RunFor(2.5f);
		Assert.Null(Object.FindObjectOfType<ConsolePixelBuffer>());
		Assert.False(Object.FindObjectOfType<ConsoleOpener>().isOpen);
	}

	[Fact]
	public void ALongPressOpensTheConsole()
	{
		load("MainMenu");
		BookboundScenes.console();
		GameObject corner = new GameObject("ConsoleCorner");
		corner.AddComponent<BBOpenConsole>();
		UnityHost.Frame();

		corner.SendMessage("OnPress", true);
		UnityHost.RunFor(1f);
		corner.SendMessage("OnPress", false);
		UnityHost.RunFor(3f);
		Assert.False(Object.FindObjectOfType<ConsoleOpener>().isOpen);

		corner.SendMessage("OnPress", true);
		UnityHost.RunFor(3.5f);
		Assert.True(Object.FindObjectOfType<ConsoleOpener>().isOpen);
	}
}
