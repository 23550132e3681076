/*
 * Works like the plain component singleton, except that reading Instance when none exists creates
 * a GameObject, adds the component to it and keeps it across scene loads.
 */
using UnityEngine;

public class IWSingletonMonoBehaviourAuto<T> : IWBaseMonoBehaviour
where T : IWSingletonMonoBehaviourAuto<T> {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				var go = new GameObject ("Manager");
				instance = go.AddComponent<T> ();
				DontDestroyOnLoad (instance);
				go.name = instance.ToString ();
			}
			return instance;
		}
		set {
			if (instance == null) {
				instance = value;
			}
		}
	}

	public void Awake () {
		instance = (T)this;
	}

	public void OnDestroy () {
		if (instance == this) {
			instance = null;
		}
	}

}
