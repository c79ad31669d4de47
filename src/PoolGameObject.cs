using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of reusable objects. Objects handed out are counted in listInUse; returned ones are
/// hidden and wait in the cache for the next getInCache.
/// </summary>
[System.Serializable]
public class PoolGameObject {

	public List<GameObject> listInUse = new List<GameObject>();
	public List<GameObject> listCache = new List<GameObject>();

	/// <summary>
	/// Returns a cached object, made active and counted in use, or null when none is cached.
	/// Objects destroyed while cached are dropped.
	/// </summary>
	public GameObject getInCache () {
		while (listCache.Count > 0) {
			GameObject obj = listCache[listCache.Count - 1];
			listCache.RemoveAt(listCache.Count - 1);
			if (obj != null) {
				obj.SetActive(true);
				listInUse.Add(obj);
				return obj;
			}
		}
		return null;
	}

	/// <summary>
	/// Counts a newly made object in use.
	/// </summary>
	public void cacheNew (GameObject obj) {
		listInUse.Add(obj);
	}

	/// <summary>
	/// Hides the object and keeps it for reuse. An object already cached is not cached twice.
	/// </summary>
	public void backToCache (GameObject obj) {
		listInUse.Remove(obj);
		if (obj == null) {
			return;
		}
		obj.SetActive(false);
		if (!listCache.Contains(obj)) {
			listCache.Add(obj);
		}
	}

	/// <summary>
	/// Every object in use goes back to the cache.
	/// </summary>
	public void deleteAllCurrent () {
		List<GameObject> list = new List<GameObject>(listInUse);
		foreach (GameObject obj in list) {
			backToCache(obj);
		}
		listInUse.Clear();
	}

	/// <summary>
	/// Every object, in use or cached, is destroyed and both lists are emptied.
	/// </summary>
	public void destroyAll () {
		foreach (GameObject obj in listInUse) {
			if (obj != null) {
				Object.Destroy(obj);
			}
		}
		foreach (GameObject obj in listCache) {
			if (obj != null) {
				Object.Destroy(obj);
			}
		}
		listInUse.Clear();
		listCache.Clear();
	}
}
