// Stand-in for the Flurry analytics plug-in: it only writes each event to the log.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	/// <summary>
	/// The key is ignored, and nothing is sent.
	/// </summary>
	public static void onStartSession(string apiKey) { Debug.Log("Flurry: session started"); }
	public static void onEndSession() { Debug.Log("Flurry: session ended"); }
	public static void logEvent(string eventName, bool timed) { Debug.Log("Flurry: event " + eventName); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> p in parameters) pairs.Add(p.Key + "=" + p.Value);
		Debug.Log("Flurry: event " + eventName + " " + string.Join(",", pairs));
	}
}
