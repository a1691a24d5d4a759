using UnityEngine;

public class BBFps : MonoBehaviour {
    public TextMesh textMesh;
    public float updateInterval = 0.5f;
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
public string version = "x";
    private float currentFPS = 60.0f;
    
    // Use this for initialization
    void Start()
    {
        if( !textMesh )
        {
            print("FramesPerSecond needs a GUIText component!");
        }
        timeleft = updateInterval;
    }
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds this frame's rate scaled by timeScale, and the average is accum / frames. Frames of
        // 0.02 s at timeScale 1 add 50 each and read 50.00. timeScale 0 reads 0.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;
        
        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            // display two fractional digits (f2 format)
            currentFPS = accum/frames;
            
            textMesh.text = version+":"+currentFPS.ToString("f2");
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
