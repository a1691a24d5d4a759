/*
 * Shows the target path, then after 5 seconds writes a fixed sentence to TestSave.txt in the
 * documents directory. A second later it reads the file back and displays what was read on the
 * GUIText.
 */
using UnityEngine;

public class BBTestSaveFile : MonoBehaviour
{
    void Start()
    {
        guiText.text = "TRYING TO SAVE!...\n" + BBSystemHelper.documentsDirectory() + "TestSave.txt";
        // Scheduled by method name; renaming doSave or doLoad stops the chain silently.
        Invoke("doSave", 5);
    }

    void doSave()
    {
        guiText.text = "SAVING!...";
        string saveString = "Bacon ipsum dolor sit amet magna aliquip quis bacon, in veniam culpa. Pork belly tongue tempor ad venison strip steak sausage.";
        string path = BBSystemHelper.documentsDirectory() + "TestSave.txt";
        BBSystemHelper.writeStringToFile(path, saveString, false);

        Invoke("doLoad", 1);
    }

    void doLoad()
    {
        guiText.text = "LOADING!...";
        string path = BBSystemHelper.documentsDirectory() + "TestSave.txt";
        string contents = BBSystemHelper.stringWithContentsOfFile(path);

        guiText.text = contents;
    }
}
