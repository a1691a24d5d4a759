/*
 * Collects typed characters into one input line and shows it on the console with the prompt and
 * cursor every frame. On Enter it echoes the line and passes it to the command parser. Text comes
 * from Input.inputString, or on iOS and Android from an on-screen keyboard opened on the first
 * frame.
 */
using UnityEngine;
using System;

public class ConsoleInputBuffer : MonoBehaviour {

    public ConsolePixelBuffer stdout;
    public ConsoleCommandParser commandParser;

    private TouchScreenKeyboard touchKeyboard;
    public string prompt = ">";
    public string cursor = "_";
    public string openingMessage = "Welcome to the console. Type 'Help' for help.";
    private string currentInputLine = string.Empty;

	// Use this for initialization
	void Start () {
        
        Invoke("opening", 0.5f);
	}

    public void opening()
    {
        stdout.pushLine(openingMessage);
    }

    /// <summary>
    /// Each test method feeds a fixed line through enter and uses Invoke to schedule the next
    /// method by name half a second later.
    /// </summary>
    public void test2()
    {
        currentInputLine = "this \"is a\" test";

        enter();

        Invoke("test3", 0.5f);
    }

    public void test3()
    {
        currentInputLine = "this \"is a \"test";

        enter();

        Invoke("test4", 0.5f);
    }

    public void test4()
    {
        currentInputLine = "this 'is a' test";

        enter();

        Invoke("test1", 0.5f);
    }

	// Update is called once per frame
	void Update () {

        string s = Input.inputString;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (touchKeyboard == null)
            {
                touchKeyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.ASCIICapable, false, false, false, false, "");
            }

            s = touchKeyboard.text;
            // The keyboard text is cleared after it is read, so each character is handled once
            // rather than again on the next frame.
            touchKeyboard.text = string.Empty;
        }

        foreach (char c in s)
        {
            if (c == "\b"[0] /* BACKSPACE */)
            {
                backspace();
            }
            else if (c == "\n"[0] /* NEWLINE */ || c == "\r"[0] /* RETURN */)
            {
                enter();
            }
            else
            {
                currentInputLine = currentInputLine + c;
            }
        }

        // A line that is too long is cut so the prompt plus the input fits stdout.columns. With a
        // one-character prompt and 40 columns, the input keeps at most 39 characters.
        if (currentInputLine.Length + prompt.Length > stdout.columns)
        {
            currentInputLine = currentInputLine.Substring(0, stdout.columns - prompt.Length);
        }
        
        stdout.setInputLine(prompt + currentInputLine.ToUpper() + cursor);
	}

    private void backspace()
    {
        if (currentInputLine.Length == 0)
        {
            return;
        }

        currentInputLine = currentInputLine.Substring(0, currentInputLine.Length - 1);
    }

    private void enter()
    {
        // The line is uppercased both for the echo and for parsing, so commands always receive
        // uppercase words.
        stdout.pushLine(prompt + currentInputLine.ToUpper());

        commandParser.parseCommand(currentInputLine.ToUpper());

        currentInputLine = string.Empty;
    }
}
