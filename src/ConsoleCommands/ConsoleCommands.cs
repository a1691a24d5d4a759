/*
 * Acts as the base for command sets: on Start it finds a parser, falling back to one on the same
 * object, and only then lets a subclass register its commands.
 */
using UnityEngine;

public class ConsoleCommands : MonoBehaviour {

    public ConsoleCommandParser commandParser;

	// Use this for initialization
	void Start () {
        if (commandParser == null)
        {
            commandParser = GetComponent<ConsoleCommandParser>();
        }

        if (commandParser == null)
        {
            return;
        }

        registerCommands();
	}

    public virtual void registerCommands() { }
}
