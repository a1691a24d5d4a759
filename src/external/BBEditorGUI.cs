/*
 * Draws an in-game debug window with Unity's immediate-mode GUI, for changing the character's
 * inventory, jumping to a section, browsing configuration values and toggling back buttons. OnGUI
 * runs on every GUI event. While the window is closed it shows only an Editor button. When open,
 * it loads the game IDs and character once, lays out the window and nav column, and draws the
 * panel chosen by the mode string. Layout rects are recomputed on each call from the current
 * screen size. The panels share the skin's Label style, change its alignment and reset it to
 * UpperRight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBEditorGUI : MonoBehaviour
{
    public GUISkin skin;
    public Vector2 startPoint;
    public float windowWidth = 800;
    public float windowHeight = 600;
    public float labelWidth = 100;
    public float labelHeight = 40;
    public float gutter = 20;
    public bool windowIsOpen = true;
    /// <summary>
    /// Must match one of the strings compared in OnGUI, or only the frame and nav buttons are
    /// drawn.
    /// </summary>
    public string mode = "Inventory";

    Rect windowRect;
    Rect navRect;
    Rect editorRect;
    BBCharacter theCharacter;

    Vector2 scrollViewVector = Vector2.zero;
    ArrayList allGameIDs = new ArrayList();
    string sectionText = "1";
    string searchText = string.Empty;
    /// <summary>
    /// The row count from the last configuration draw, header included. It sizes the scroll view
    /// while a search filter is active.
    /// </summary>
    int searchRowCount = 1;

    void Start()
    {
        float left = (Screen.width - windowWidth) / 2;
        float top = (Screen.height - windowHeight) / 2;
        windowRect = new Rect(left, top, windowWidth, windowHeight);
    }

    void OnGUI()
    {
        if(skin != null)
        {
            GUI.skin = skin;
        }

        if(!windowIsOpen)
        {
            drawOpenEditorButton();
            return;
        }

        // Loads data lazily on the first open frame, because the window starts open before the
        // Editor button is ever pressed.
        if(theCharacter == null)
        {
            preloadData();
        }

        drawWindow();
        drawNavButtons();

        if(mode == "Inventory")
        {
            drawPickup();
        }
        else if(mode == "Go To Section")
        {
            drawSection();
        }
        else if(mode == "Configuration")
        {
            drawConfig();
        }
        else if(mode == "Achievements")
        {
            drawNote("Achievements are gained in play; they cannot be edited here.");
        }
        else if(mode == "backButton")
        {
            drawNote(PlayerPrefs.GetInt("BBShowBackButtons", 0) == 1 ? "Back buttons are shown." : "Back buttons are hidden.");
        }

        drawCloseButton();
    }

    void preloadData()
    {
        allGameIDs = BBGameController.instance.book.allGameIDs();
        theCharacter = BBGameController.instance.character;
    }

    void drawWindow()
    {
        // With an 800×600 window and a gutter of 20, the nav box is 140 wide and 420 tall,
        // starting 100 below the top. The editor box starts 180 from the left and is 800 − 140 −
        // 60 = 600 wide.
        float left = (Screen.width - windowWidth) / 2;
        float top = (Screen.height - windowHeight) / 2;
        windowRect = new Rect(left, top, windowWidth, windowHeight);

        navRect = windowRect;
        navRect.x += gutter;
        navRect.y += gutter * 5;
        navRect.height -= gutter * 7 + 40;
        navRect.width = 140;

        editorRect = navRect;
        editorRect.x += gutter + navRect.width;
        editorRect.width = windowRect.width - navRect.width - gutter * 3;

        GUI.Box(windowRect, "Debug Editor");
        GUI.Box(navRect, "Options");
        GUI.Box(editorRect, mode);
    }

    /// <summary>
    /// Buttons are stacked gutter plus labelHeight apart, which is 60 with the defaults.
    /// </summary>
    void drawNavButtons()
    {
        Rect buttonRect = navRect;
        buttonRect.x += gutter;
        buttonRect.y += gutter * 5;
        buttonRect.width -= gutter * 2;
        buttonRect.height = labelHeight;

        if(GUI.Button(buttonRect, "Inventory"))
        {
            mode = "Inventory";
        }
        buttonRect.y += gutter + buttonRect.height;

        if(GUI.Button(buttonRect, "Go To Section"))
        {
            mode = "Go To Section";
        }
        buttonRect.y += gutter + buttonRect.height;

        if(GUI.Button(buttonRect, "Achievements"))
        {
            mode = "Achievements";
        }
        buttonRect.y += gutter + buttonRect.height;

        if(GUI.Button(buttonRect, "Configuration"))
        {
            searchText = string.Empty;
            mode = "Configuration";
        }
        buttonRect.y += gutter + buttonRect.height;

        // The label shows the opposite of the stored setting. Either press reparses the current
        // section and posts BBUpdateFont, so the change shows at once.
        if(PlayerPrefs.GetInt("BBShowBackButtons", 0) == 0)
        {
            if(GUI.Button(buttonRect, "Show Back Buttons"))
            {
                PlayerPrefs.SetInt("BBShowBackButtons", 1);
                BBGameController.instance.section.reparseContent(null);
                BBNotificationServer.instance.postNotification("BBUpdateFont");
                mode = "backButton";
            }
        }
        else if(GUI.Button(buttonRect, "Hide Back Buttons"))
        {
            PlayerPrefs.SetInt("BBShowBackButtons", 0);
            BBGameController.instance.section.reparseContent(null);
            BBNotificationServer.instance.postNotification("BBUpdateFont");
            mode = "backButton";
        }
    }

    void drawOpenEditorButton()
    {
        // Sits 280 from the right edge and 40 from the bottom of the screen.
        Rect buttonRect = new Rect(Screen.width - 280, Screen.height - 40, 55, 23);
        if(GUI.Button(buttonRect, "Editor"))
        {
            windowIsOpen = true;
            preloadData();
        }
    }

    void drawCloseButton()
    {
        Rect buttonRect = new Rect(0, 0, 150, 40);
        buttonRect.x = windowRect.x + windowRect.width - buttonRect.width - gutter;
        buttonRect.y = windowRect.y + windowRect.height - buttonRect.height - gutter;
        if(GUI.Button(buttonRect, "Close"))
        {
            close();
        }
    }

    /// <summary>
    /// Refreshes the character's stats so that inventory edits made in the window take effect.
    /// </summary>
    void close()
    {
        windowIsOpen = false;
        theCharacter.refreshStats();
    }

    void drawPickup()
    {
        Rect scrollRect = editorRect;
        scrollRect.x += gutter;
        scrollRect.y += gutter * 5;
        scrollRect.width = 390;
        scrollRect.height -= gutter * 6;

        Rect viewRect = scrollRect;
        // Gives the scroll view one row of labelHeight plus gutter per game ID, so every row can
        // be reached.
        viewRect.height = allGameIDs.Count * (labelHeight + gutter);
        viewRect.width = 370;

        scrollViewVector = GUI.BeginScrollView(scrollRect, scrollViewVector, viewRect);
        GUI.Box(viewRect, string.Empty);

        Rect pickupRect = scrollRect;
        pickupRect.width = 70;
        pickupRect.height = labelHeight;
        pickupRect.x += gutter + 210;
        pickupRect.y += gutter;

        Rect dropRect = pickupRect;
        dropRect.x += gutter + pickupRect.width;

        Rect labelRect = pickupRect;
        labelRect.width = 200;
        labelRect.x = scrollRect.x + gutter;

        for(int i = 0; i < allGameIDs.Count; i++)
        {
            string itemID = allGameIDs[i] as string;
            int quantity = theCharacter.inventoryItemQuantity(itemID);

            string shortName = itemID;
            // Names longer than 25 characters are cut to 25 followed by "...".
            if(shortName.Length > 25)
            {
                shortName = itemID.Substring(0, 25) + "...";
            }
            string label = shortName + "(" + quantity + ")";
            GUI.Label(labelRect, label);

            if(GUI.Button(pickupRect, "pickup"))
            {
                theCharacter.pickupItemWithID(itemID, 1);
            }
            if(GUI.Button(dropRect, "drop"))
            {
                // Dropping reuses pickup with a quantity of −1.
                theCharacter.pickupItemWithID(itemID, -1);
            }

            pickupRect.y += gutter + pickupRect.height;
            labelRect.y = pickupRect.y;
            dropRect.y = pickupRect.y;
        }

        GUI.EndScrollView();

        Rect freeChoiceRect = scrollRect;
        freeChoiceRect.width = 90;
        freeChoiceRect.height = labelHeight;
        freeChoiceRect.x += gutter + 210;
        // Placed one row above the scroll area. It only switches to the section panel.
        freeChoiceRect.y -= gutter + freeChoiceRect.height;
        if(GUI.Button(freeChoiceRect, "free choice"))
        {
            mode = "Go To Section";
        }
    }

    void drawConfig()
    {
        Rect searchRect = editorRect;
        searchRect.x += 50;
        searchRect.y += 7 + gutter * 3;
        searchRect.width = 100;
        searchRect.height = labelHeight;
        GUI.Label(searchRect, "narrow search:");

        searchRect.x += searchRect.width + gutter;
        searchRect.width = 240;
        searchText = GUI.TextArea(searchRect, searchText);

        Rect scrollRect = editorRect;
        scrollRect.x += gutter;
        scrollRect.y += gutter * 10;
        scrollRect.width = 620;
        scrollRect.height -= gutter * 11;

        Rect viewRect = scrollRect;
        // While filtering, the row count comes from the previous draw, because matches are only
        // counted while rows are being drawn below.
        if(searchText.Length > 0)
        {
            viewRect.height = searchRowCount * (labelHeight + gutter);
        }
        else
        {
            viewRect.height = BBConfigManager.instance.configuration.Keys.Count * (labelHeight + gutter);
        }
        viewRect.width = 610;

        scrollViewVector = GUI.BeginScrollView(scrollRect, scrollViewVector, viewRect);
        GUI.Box(viewRect, string.Empty);

        Rect valueRect = scrollRect;
        valueRect.width = 310;
        valueRect.height = labelHeight;
        valueRect.x += gutter + 275;
        valueRect.y += gutter;

        Rect keyRect = valueRect;
        keyRect.width = 265;
        keyRect.x = scrollRect.x + gutter;

        // This is the skin's own style object, so the alignment changes here affect every label
        // drawn after them.
        GUIStyle labelStyle = GUI.skin.GetStyle("Label");
        labelStyle.alignment = TextAnchor.UpperRight;
        GUI.Label(keyRect, "KEY");
        labelStyle.alignment = TextAnchor.UpperLeft;
        GUI.Label(valueRect, "VALUE");

        valueRect.y += gutter + valueRect.height;
        keyRect.y = valueRect.y;

        List<string> sortedKeys = new List<string>();
        foreach(string key in BBConfigManager.instance.configuration.Keys)
        {
            sortedKeys.Add(key);
        }
        sortedKeys.Sort();

        // Starts at 1 to count the header row. Three matches end at 4, giving a height of 4 × 60 =
        // 240 on the next frame.
        searchRowCount = 1;
        foreach(string key in sortedKeys)
        {
            // Concatenating with an empty string turns any stored value into text.
            string value = string.Empty + BBConfigManager.instance.configuration[key];

            // Case-insensitive substring match on either the key or the value.
            if(searchText.Length > 0 && !value.ToLower().Contains(searchText.ToLower()) && !key.ToLower().Contains(searchText.ToLower()))
            {
                continue;
            }

            labelStyle.alignment = TextAnchor.UpperRight;
            GUI.Label(keyRect, key);
            labelStyle.alignment = TextAnchor.UpperLeft;
            GUI.Label(valueRect, value);

            valueRect.y += gutter + valueRect.height;
            keyRect.y = valueRect.y;
            searchRowCount++;
        }

        GUI.EndScrollView();
        labelStyle.alignment = TextAnchor.UpperRight;
    }

    void drawSection()
    {
        Rect rowRect = editorRect;
        rowRect.x += 50;
        rowRect.y += 23 + gutter * 5;
        rowRect.width = 100;
        rowRect.height = labelHeight;
        GUI.Label(rowRect, "Jump To Section:");

        rowRect.x += rowRect.width + gutter;
        rowRect.width = 40;
        sectionText = GUI.TextArea(rowRect, sectionText);

        rowRect.x += rowRect.width + gutter;
        rowRect.width = 80;
        if(GUI.Button(rowRect, "GO!"))
        {
            if(sectionText.Length < 1)
            {
                return;
            }
            int sectionNumber;
            // Empty or non-numeric input leaves the window open and does nothing.
            if(!int.TryParse(sectionText, out sectionNumber))
            {
                return;
            }
            // The jump is requested by message from the object tagged "masterLayout", and the
            // window then closes.
            GameObject masterLayout = GameObject.FindWithTag("masterLayout");
            masterLayout.SendMessage("jumpToSection", sectionNumber, SendMessageOptions.DontRequireReceiver);
            close();
        }
    }

    void drawNote(string note)
    {
        Rect noteRect = editorRect;
        noteRect.x += 50;
        noteRect.y += 23 + gutter * 5;
        noteRect.width = 400;
        noteRect.height = labelHeight * 5;

        GUIStyle labelStyle = GUI.skin.GetStyle("Label");
        labelStyle.alignment = TextAnchor.UpperLeft;
        GUI.Label(noteRect, note, labelStyle);
        labelStyle.alignment = TextAnchor.UpperRight;
    }
}
