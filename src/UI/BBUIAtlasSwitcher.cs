/*
 * At Awake, points a reference atlas's replacement at sdAtlas when the larger screen side is below
 * hdResolutionCutoff pixels and at hdAtlas otherwise. With the default 1100, a 1024x768 screen
 * gets SD and a 1136x640 screen gets HD.
 */
using UnityEngine;

public class BBUIAtlasSwitcher : MonoBehaviour {

    public UIAtlas referenceAtlas;

    public UIAtlas sdAtlas;
    public UIAtlas hdAtlas;

    public float hdResolutionCutoff = 1100;

    public void Awake()
    {
        if (referenceAtlas == null)
        {
            referenceAtlas = GetComponent<UIAtlas>();
        }
        float greaterSide = Screen.height;
        if (Screen.width > Screen.height)
        {
            greaterSide = Screen.width;
        }
        if (greaterSide < hdResolutionCutoff)
        {
            referenceAtlas.replacement = sdAtlas;
        }
        else
        {
            referenceAtlas.replacement = hdAtlas;
        }
    }
}
