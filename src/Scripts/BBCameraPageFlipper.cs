/*
 * Deactivates both page cell objects when the scene starts, and setup can be called again to do
 * the same.
 */
using UnityEngine;

public class BBCameraPageFlipper : MonoBehaviour {
    public Camera overlayCamera;
    public GameObject pageCell;
    public GameObject pageCell2;
    private Rect resetRect;
    private Vector3 resetPosition;
    
    public float duration = 0.5f;
    public float animFPS = 30.0f;
    public float pageWidth = 1024.0f;
    public float pageHeight = 768.0f;
    public float pageCellWidth = 200.0f;
    
    // Use this for initialization
    void Start()
    {
        setup();
    }
    
    public void setup() {
        pageCell.SetActive(false);
        pageCell2.SetActive(false);
    }
    
    /// <summary>
    /// Only writes overlayCamera's viewport rect to the log and changes nothing.
    /// </summary>
    public void reset() {
        Debug.Log("overlay "+overlayCamera.rect);
    }
    public void doFlipForward() {
    }
    public void doFlipBackward () {
    }
    
}
