/*
 * Sends analytics to Flurry through FlurryAndroid. Start opens a session with flurryIDAndroid and
 * logs the device name, model and OS. Pausing ends the session, resuming opens a new one, and
 * quitting ends it. The static logEvent overloads can be called from any script.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBMetricsController : MonoBehaviour
{
    public string flurryIDiOS = "FLURRY_API_KEY_PLACEHOLDER";
    public string flurryIDAndroid = "FLURRY_API_KEY_PLACEHOLDER";
    
    public static void logEvent(string eventName) {
        FlurryAndroid.logEvent(eventName, false);
    }
    /// <summary>
    /// The single value goes under the key "value"; for example, Device_Model is logged with value
    /// set to the device model.
    /// </summary>
    public static void logEvent(string eventName, string eventValue) {
        Dictionary<string,string> tempParams = new Dictionary<string,string>();
        tempParams["value"] = eventValue;
        FlurryAndroid.logEvent(eventName,tempParams);
    }

    /// <summary>
    /// Writes each parameter to the log as key -&gt; value.
    /// </summary>
    private void debugEvent(string eventName, Dictionary<string,string> parameters) {
        foreach (string param in parameters.Keys) {
            Debug.Log(param+" -> "+parameters[param]);
        }
    }
        
    // Use this for initialization
    private void Start()
    {
        FlurryAndroid.onStartSession(flurryIDAndroid);
        logEvent("Device_Name",SystemInfo.deviceName);
        logEvent("Device_Model",SystemInfo.deviceModel);
        logEvent("Device_OS",SystemInfo.operatingSystem);
    }

    void OnApplicationPause(bool pause) {
        if (pause)
            FlurryAndroid.onEndSession();
        else
            FlurryAndroid.onStartSession(flurryIDAndroid);
    }

    void OnApplicationQuit() {
        FlurryAndroid.onEndSession();
	}
}
