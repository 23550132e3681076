/*
 * Stores one MonoBehaviour per string key under a shared parent GameObject. Stored objects are
 * kept inactive and are activated when handed out. Add creates the dictionary on first use, and
 * Get and Return expect it to exist. Clear destroys everything and sets the container back to not
 * initialised.
 */
using System.Collections.Generic;
using UnityEngine;

public class IWCachedContainer<T> where T: MonoBehaviour {

	Dictionary<string, T> cachedContainer;
	public Transform cachedContainerTransform;

	public static IWCachedContainer<T> CreateContainer(string name){
		var go = new GameObject (name);
		var result = new IWCachedContainer<T> ();
		result.cachedContainerTransform = go.GetComponent<Transform> ();
		return result;
	}

	public bool IsInited{
		get{
			if (cachedContainer == null) {
				return false;
			}
			return true;
		}
	}

	public void Add(T cachedObj, string key){
		if (cachedContainer == null) {
			cachedContainer = new Dictionary<string, T> ();
		}
		// A repeated key is ignored, and the new object is not reparented or deactivated.
		if (!cachedContainer.ContainsKey (key)) {
			cachedObj.transform.SetParent (cachedContainerTransform,false);
			cachedContainer.Add (key, cachedObj);
			cachedObj.gameObject.SetActive (false);
		}
	}

	public T Get(string key){
		if (cachedContainer.ContainsKey (key)) {
			var result = cachedContainer [key];
			result.gameObject.SetActive (true);
			return result;
		} 
		Debug.Log ("no cached object with this key: " + key);
		return null;
	}

	/// <summary>
	/// Only replaces the entry for an existing key and deactivates it. Unknown keys are ignored.
	/// </summary>
	public void Return(T cachedObj,string key){
		if (cachedContainer.ContainsKey (key)) {
			cachedContainer [key] = cachedObj;
			cachedObj.gameObject.SetActive (false);
		}
	}

	public void  Clear(){
		foreach (var item in cachedContainer) {
			GameObject.Destroy (item.Value.gameObject);
		}
		cachedContainer = null;
	}

}
