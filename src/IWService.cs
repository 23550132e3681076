/*
 * A ScriptableObject singleton, created on first access, that holds one manager of type K reached
 * through Instance.Manager. Setting Instance only works while no instance exists.
 */
using UnityEngine;

public class IWService<T,K> : ScriptableObject where T: ScriptableObject {

	static T instance;

	public static T Instance{
		get{
			if (instance == null) {
				instance = ScriptableObject.CreateInstance<T> ();
			}
			return instance;
		}
		set{
			if (instance == null) {
				instance = value;
			}
		}
	}

	K manager;

	public K Manager {
		get {
			return manager;
		}
		set {
			manager = value;
		}
	}

	public virtual void SetManager(K manager){
		this.manager = manager;
	}

}
