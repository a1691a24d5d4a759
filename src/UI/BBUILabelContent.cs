/*
 * Fills a UILabel, or a TextMesh when there is no label, with text looked up by key in
 * BBConfigManager, and refreshes it on BBConfigDidUpdate. After each text change, autoSizeLabel
 * resets the scale saved at Start, then shrinks it one unit at a time until the label's scaled
 * size fits maxWidth and, if set, maxHeight. updateDisplay reruns that fit, so panels that
 * broadcast it before showing get labels sized to the current text.
 */
using UnityEngine;

public class BBUILabelContent : MonoBehaviour {

    public string stringKey;

    private UILabel theLabel;

    public float maxWidth;
    public float maxHeight;

    public Vector3 originalScale;

    void Start()
    {
        originalScale = gameObject.transform.localScale;
        theLabel = gameObject.GetComponent<UILabel>();
        // With no key set, the label keeps its authored text and is not registered for config
        // updates.
        if (stringKey == null)
        {
            return;
        }
        setLabelContentKey(stringKey);
        BBNotificationServer.instance.addObserver(gameObject, "BBConfigDidUpdate");
    }

    public void BBConfigDidUpdate()
    {
		if(stringKey == null || stringKey.Length < 1)
		{
			return;	
		}
        setLabelContentKey(stringKey);
    }

    public void appendContent(string content)
    {
        setLabelContent(theLabel.text + content);
    }

    public void setLabelContentKey(string key)
    {
        if (BBConfigManager.instance.stringForKey(key) == null)
        {
            // A missing string shows a placeholder naming the key instead of blank text.
            setLabelContent("cant find " + key);
            return;
        }
        setLabelContent(BBConfigManager.instance.stringForKey(key));
    }

    public void setLabelContent(string content)
    {
        if (theLabel == null)
        {
            theLabel = gameObject.GetComponent<UILabel>();
        }

        // Without a UILabel there is no fitting; a TextMesh, if present, just gets the text.
        if (theLabel == null)
        {
            var textMesh = GetComponent<TextMesh>();
            if (textMesh != null)
            {
                textMesh.text = content;
            }
            return;
        }

        theLabel.text = content;
        theLabel.MarkAsChanged();

        autoSizeLabel();

        theLabel.MarkAsChanged();
    }

    public void updateDisplay()
    {
        autoSizeLabel();
    }

    void autoSizeLabel()
    {
        if (theLabel == null)
        {
            theLabel = gameObject.GetComponent<UILabel>();
        }
        // The scale is reset before measuring, so shorter text can grow back to originalScale
        // instead of staying shrunk.
        gameObject.transform.localScale = originalScale;
        // A maxWidth below 1 turns fitting off entirely, including the height check.
        if (maxWidth < 1)
        {
            return;
        }

        theLabel = gameObject.GetComponent<UILabel>();

        // relativeSize is the text size per unit of scale, so multiplying by scale gives the drawn
        // size. Example: relativeSize.x 4 at scale 75 is 300; with maxWidth 250 the loop steps the
        // scale down to 62, giving 248.
        var relativeSize = theLabel.relativeSize;
        relativeSize.x *= gameObject.transform.localScale.x;
        relativeSize.y *= gameObject.transform.localScale.y;
        var adjustedScale = gameObject.transform.localScale;
        while (relativeSize.x > maxWidth)
        {
            adjustedScale.x--;
            adjustedScale.y--;
            // z is pinned to 1 while x and y drop by one per step, so the fit works in whole scale
            // units.
            adjustedScale.z = 1;
            gameObject.transform.localScale = adjustedScale;
            relativeSize = theLabel.relativeSize;
            relativeSize.x *= gameObject.transform.localScale.x;
            relativeSize.y *= gameObject.transform.localScale.y;
        }

        if (maxHeight < 1)
        {
            return;
        }


        // The height pass continues from the width-fitted scale, so it can only shrink further.
        while (relativeSize.y > maxHeight)
        {
            adjustedScale.x--;
            adjustedScale.y--;
            adjustedScale.z = 1;
            gameObject.transform.localScale = adjustedScale;
            relativeSize = theLabel.relativeSize;
            relativeSize.x *= gameObject.transform.localScale.x;
            relativeSize.y *= gameObject.transform.localScale.y;
        }
    }


    /// <summary>
    /// An editor preview of fitting at a fixed 75x75 scale; Unity calls only the exact name
    /// OnDrawGizmos, so the underscores keep it from running.
    /// </summary>
    void __OnDrawGizmos()
    {
        if (maxWidth < 1)
        {
            return;
        }
        originalScale = new Vector3(75, 75, 1);
        autoSizeLabel();
    }
}
