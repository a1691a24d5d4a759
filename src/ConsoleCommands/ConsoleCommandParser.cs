/*
 * Turns a console line into a list of words and runs the action registered under the first word,
 * or prints a not-understood line to stdout. Commands are added through registerCommand and kept
 * in commandMap; parseCommand splits the line with lexLine and hands the words to
 * performActionForCommand.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ConsoleCommandParser : MonoBehaviour {

    public ConsolePixelBuffer stdout;
    public Hashtable commandMap = new Hashtable();

    public void parseCommand(string command)
    {
        List<string> args = lexLine(command);

        // A line of only spaces splits into no words, so nothing runs and nothing is printed.
        if (args.Count == 0)
        {
            return;
        }

        performActionForCommand(args);
    }

    private List<string> lexLine(string command)
    {
        List<string> output = new List<string>();
        int pos = 0;
        string buffer = string.Empty;

        // start with a space
        char inQuote = ' ';

        // inQuote holds the open quote character, or a space outside quotes, and spaces inside
        // quotes stay in the word. Example: this "is a "test gives three words: this, is a with
        // its trailing space, and test. An unclosed quote keeps the rest of the line as one word.
        while (pos < command.Length)
        {
            char currentChar = command[pos];

            pos++;

            // space and not quoted, end of this word
            if (currentChar == ' ' && inQuote == ' ')
            {
                if (buffer.Length > 0)
                {
                    output.Add(buffer);
                }

                buffer = string.Empty;
                continue;
            }

            // handle single or double quotes
            if (currentChar == '"' || currentChar == '\'')
            {
                // this was a closer
                if (inQuote == currentChar)
                {
                    // we had some text in the buffer, so add it!
                    if (buffer.Length > 0)
                    {
                        // An empty pair of quotes adds no word, because an empty buffer is
                        // skipped.
                        output.Add(buffer);
                    }

                    buffer = string.Empty;

                    if (currentChar == '"' || currentChar == '\'')
                    {
                        inQuote = ' ';
                    }
                }
                else
                {
                    // set the mode
                    if (currentChar == '"' || currentChar == '\'')
                    {
                        // An opening quote does not flush the buffer, so ab"cd" yields the single
                        // word abcd.
                        inQuote = currentChar;
                    }
                }

                continue;
            }

            // append to the buffer
            buffer = buffer + currentChar;
        }

        if (buffer.Length > 0)
        {
            output.Add(buffer);
        }

        // make sure
        buffer = string.Empty;

        return output;
    }

    private void performActionForCommand(List<string> args)
    {
        // Registered names must be lowercase to match here. The input buffer uppercases every
        // line, and lowercasing lets HELP find help.
        string commandString = args[0].ToLower();

        // hey, we already have a hash map!
        if (commandMap.ContainsKey(commandString))
        {
            Action<List<string>> closure = commandMap[commandString] as Action<List<string>>;

            closure(args);

            return;
        }

        stdout.pushLine("DO NOT UNDERSTAND: " + args[0]);
    }

    public void registerCommand(string command, Action<List<string>> commandAction)
    {
        // Registering a name again replaces the earlier action, and the name is stored as given
        // without lowercasing.
        commandMap[command] = commandAction;
    }
}
