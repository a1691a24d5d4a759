/*
 * Delivers named notifications to registered GameObjects by SendMessage, and runs queued lateLoad
 * calls once per LateUpdate. Observers are kept per notification name as an ArrayList in a
 * Hashtable, and post walks a copy of that list, dropping destroyed objects. After each lateLoad
 * batch, BBLateLoadHasCompleted is posted through the same observer lists.
 */
using UnityEngine;
using System.Collections;

// posts notifications by name: each observer's object gets the message of the same name
public class BBNotificationServer : MonoBehaviour
{
	private Hashtable observers = new Hashtable();
	private ArrayList lateLoaders = new ArrayList();

	private static BBNotificationServer sharedInstance = null;

	public static BBNotificationServer instance {
		get {
			// Looked up lazily; if no such component is in the scene this stays null, and the
			// search repeats on the next access.
			if (sharedInstance == null)
				sharedInstance = FindObjectOfType(typeof(BBNotificationServer)) as BBNotificationServer;
			return sharedInstance;
		}
	}

	public void addObserver(GameObject observer, string notificationName)
	{
		ArrayList list = observers[notificationName] as ArrayList;
		if (list == null) {
			list = new ArrayList();
			observers[notificationName] = list;
		}
		if (!list.Contains(observer)) {
			list.Add(observer);
		}
	}

	public void removeObserver(GameObject observer, string notificationName)
	{
		ArrayList list = observers[notificationName] as ArrayList;
		if (list != null) {
			list.Remove(observer);
		}
	}

	public void postNotification(string notificationName)
	{
		post(notificationName, false, null);
	}

	public void postNotification(string notificationName, object argument)
	{
		post(notificationName, true, argument);
	}

	private void post(string notificationName, bool hasArgument, object argument)
	{
		ArrayList list = observers[notificationName] as ArrayList;
		if (list == null) return;

		// observers may come and go while the notification is posted
		foreach (GameObject observer in list.ToArray()) {
			// A destroyed GameObject compares equal to null in Unity, so it is pruned here.
			// Removing it from the list is allowed because the loop walks a copy.
			if (observer == null) {
				list.Remove(observer);
				continue;
			}
			if (hasArgument) {
				observer.SendMessage(notificationName, argument, SendMessageOptions.DontRequireReceiver);
			} else {
				observer.SendMessage(notificationName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// objects registered here get lateLoad once every Start has run
	public void registerForLateLoad(GameObject loader)
	{
		if (!lateLoaders.Contains(loader)) {
			lateLoaders.Add(loader);
		}
	}

	void LateUpdate()
	{
		if (lateLoaders.Count == 0) return;

		// Copying and then clearing keeps any loader registered during a lateLoad call for the
		// next frame. The completion notice is posted only on frames that had loaders.
		ArrayList loaders = new ArrayList(lateLoaders);
		lateLoaders.Clear();
		foreach (GameObject loader in loaders) {
			if (loader != null) {
				loader.SendMessage("lateLoad", SendMessageOptions.DontRequireReceiver);
			}
		}
		postNotification("BBLateLoadHasCompleted");
	}
}
