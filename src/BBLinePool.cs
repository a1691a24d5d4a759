using System.Collections.Generic;
using UnityEngine;


public class BBLinePool : MonoBehaviour
{
	// singleton method to access the pool
	static private BBLinePool sharedInstance = null;
	/// <summary>
	/// The pool is found and preloaded on first access. If none is found, this returns null and
	/// searches again on the next access.
	/// </summary>
	static public BBLinePool instance {
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBLinePool)) as BBLinePool;
				if (sharedInstance == null) {
					Debug.Log ("Could not locate a BBLinePool object. You have to have exactly one BBLinePool in the scene.");
					return null;
				}
				sharedInstance.preloadPool();
			}
			return sharedInstance;
		}
	}
	
	// collaborating objects
	public GameObject			itemPrefab; // prefab that this pool instantiates
	public GameObject			placeholderPageLeftSide;
	public GameObject			placeholderPageRightSide;
	
	// tuning parameters
	public int preloadBufferSize = 100;
	public float lineWidth = 400;
	public float pageHeight = 460;
	public float lineSpacing = 1;
	public float lineHeight = 33;
	
	// state variables
	List <BBMultiPassLayoutLine> pool = new List<BBMultiPassLayoutLine>();

	// initial setup of the pool. create several elements and cache them for later
	void preloadPool() {
		for (int i = 0; i < preloadBufferSize; ++i) {
			addNewItemToPool();
		}
	}

	// add a new line to the pool
	void addNewItemToPool() {
		GameObject go = (GameObject)Instantiate(itemPrefab);
		// Lines are parented under the pool with unit scale, so they start from a known transform.
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		go.SetActive(false);
		BBMultiPassLayoutLine line = go.GetComponent<BBMultiPassLayoutLine>();
		pool.Add(line);
	}
	
	// fetch the next line from the pool. if the pool is empty, allocate a batch of new lines
	// that we can allocate from in future
	public BBMultiPassLayoutLine nextAvailableLine() {
		if (pool.Count == 0) {
			// An empty pool grows by 10 lines at a time instead of failing.
			for (int i = 0; i < 10; i++) {
				addNewItemToPool();
			}
		}
		BBMultiPassLayoutLine answer = pool[0];
		// Width is reset on every fetch, so a line returned with another width comes back at
		// lineWidth.
		answer.width = lineWidth;
		pool.RemoveAt(0);
		return answer;	
	}
	
	// return a list of lines to the pool for future reuse
	public void returnItemsToPool(List<BBMultiPassLayoutLine> lines) {
		foreach (BBMultiPassLayoutLine line in lines) {
			returnItemToPool(line);
		}
	}
	
	// return a single line to the pool
	public void returnItemToPool(BBMultiPassLayoutLine item) {
		// Returned lines are deactivated and cleared here, so fetched lines arrive inactive and
		// empty.
		item.gameObject.SetActive(false);
		item.clearLine();
		pool.Add(item);
	}
}
