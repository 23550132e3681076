/*
 * A component singleton filled by Awake, where the most recently awakened object wins. Instance
 * stays null until one awakes, and OnDestroy clears it only for the current one.
 */
using UnityEngine;

public class IWSingletonMonoBehaviour<T>: IWBaseMonoBehaviour 
where T : IWSingletonMonoBehaviour<T> 
{
	private static T instance;

	/// <summary>
	/// Gets or sets the instance.
	/// </summary>
	public static T Instance {
		get {
			return instance;
		}
		set {
			if (instance == null) {
				instance = value;
			}
		}
	}

	public void Awake(){
		instance = (T)this;
	}

	public void OnDestroy(){
		if (instance == this) {
			instance = null;
		}
	}

}
