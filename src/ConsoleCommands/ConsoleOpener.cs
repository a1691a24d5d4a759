/*
 * Opens the console when three backticks are typed in a row and closes it on notification. Opening
 * instantiates the prefab and makes the listed NGUI cameras ignore keyboard events, and closing
 * destroys it and restores them.
 */
using UnityEngine;

public class ConsoleOpener : MonoBehaviour {

    public GameObject consolePrefab;
    private GameObject console;
    public UICamera[] NGUICameras;
    public bool isOpen;

    private string inputString = string.Empty;

	// Use this for initialization
	void Start () {
        // The observers are registered under the same names as the two handler methods below.
        BBNotificationServer.instance.addObserver(gameObject, "BBConsoleOpenNotification");
        BBNotificationServer.instance.addObserver(gameObject, "BBConsoleCloseNotification");
	}

    private void BBConsoleOpenNotification()
    {
        // A console that already exists is not created a second time.
        if (console != null)
        {
            return;
        }

        isOpen = true;

        console = Instantiate(consolePrefab) as GameObject;

        foreach (UICamera cam in NGUICameras)
        {
            cam.ignoreKeyboardEvents = true;
        }
    }

    private void BBConsoleCloseNotification()
    {
        if (console == null)
        {
            return;
        }

        Destroy(console);
        
        isOpen = false;

        foreach (UICamera cam in NGUICameras)
        {
            cam.ignoreKeyboardEvents = false;
        }
    }
	
	// Update is called once per frame
	void Update () {

        if (isOpen)
        {
            return;
        }

        foreach (char c in Input.inputString)
        {
            inputString = inputString + c;
        }

        if (inputString == "```")
        {
            BBConsoleOpenNotification();

            inputString = string.Empty;
        }

        // Any other character spoils the match. For example, a``` reaches four characters and is
        // cleared, so three fresh backticks are then needed.
        if (inputString.Length > 3)
        {
            inputString = string.Empty;
        }
	}
}
