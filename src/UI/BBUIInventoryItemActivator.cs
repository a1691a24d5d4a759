/*
 * Shows this widget only while the character holds the item gameID: panelWillAppear enables the
 * UIWidget when that item's quantity is above zero and disables it otherwise.
 */
using UnityEngine;

public class BBUIInventoryItemActivator : MonoBehaviour {

    public string gameID;

    public bool setDepth;
    public int depth = 55;

    public bool setName;
    UIWidget widget;

    /// <summary>
    /// Editor helpers run from gizmo drawing: setName copies the last two characters of the object
    /// name over the last two of gameID (name Item07 and gameID potion01 give potion07), and
    /// setDepth writes depth to the widget; each flag clears itself after one use.
    /// </summary>
    void OnDrawGizmos()
    {
        if (setName)
        {
            var postfix = name.Substring(name.Length - 2);
            gameID = gameID.Substring(0, gameID.Length - 2) + postfix;
            setName = false;
        }

        if (!setDepth)
        {
            return;
        }

        if (widget == null)
        {
            widget = GetComponent<UIWidget>();
        }

        widget.depth = depth;
        setDepth = false;
    }

    void panelWillAppear()
    {
        if (widget == null)
        {
            widget = GetComponent<UIWidget>();
        }

        if (BBGameController.instance.character.inventoryItemQuantity(gameID) > 0)
        {
            widget.enabled = true;
        }
        else
        {
            widget.enabled = false;
        }
    }
}
