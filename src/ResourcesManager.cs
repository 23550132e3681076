/*
 * A singleton helper over Unity's Resources folder. It reads a component from a prefab,
 * instantiates a prefab, loads typed assets, or passes asset lookups on to the bundle manager's
 * cache.
 */
using UnityEngine;

public class IWResource : ScriptableObject {

	public Object resourceLink;
}

public class IWResourcesManager : IWSingletonScriptable<IWResourcesManager> {

	public T Load<T>(string resourcePath) where T: Component {
		Object obj = Resources.Load (resourcePath);
		if (obj != null) {
			// Reads the component from the prefab asset itself, without instantiating it.
			T instance = (obj as GameObject).GetComponent<T>();
			return instance;
		} 
		return null;
	}

	public T LoadResource<T>(string resourcePath) where T: Object {
		// Null when the path is missing or the asset is not a T.
		T instance = Resources.Load (resourcePath, typeof(T)) as T;
		return instance;
	}

	public T Create<T>(string resourcePath) where T: Component {
		Object obj = Resources.Load (resourcePath);
		if (obj != null) {
			GameObject inst = GameObject.Instantiate (obj as GameObject);
			T instance = inst.GetComponent<T>();
			return instance;
		} 
		return null;
	}

	public ResourceRequest LoadAsync<T>(string resourcePath) where T: Component {
		ResourceRequest rq = Resources.LoadAsync (resourcePath);
		return rq;
	}

	public virtual T GetAssetByUid<T>(string uid, string bundleName) where T : Object {
		return NSAssetBundleService.Instance.Manager.GetAssetByUid<T> (uid, bundleName);
	}
}
