/*
 * Holds the token list of one book section. reloadSectionContent replaces it with the given book's
 * tokens for the given section ID.
 */
using UnityEngine;
using System.Collections;

public class BBEditableSection : MonoBehaviour
{
    public  ArrayList contentChunks = new ArrayList();
    public  int sectionID;
    public  BBBook theBook;

    public void reloadSectionContent(BBBook aBook, int anID)
    {
        contentChunks.Clear();

        sectionID = anID;
        theBook = aBook;
        contentChunks.AddRange(aBook.sectionTokensWithID(sectionID));
    }
}
