using UnityEngine;

public class IWSingletonScriptable<T>: ScriptableObject
    where T : IWSingletonScriptable<T> {
	private static T instance;

	/// <summary>
	/// Gets or sets the instance.
	/// </summary>
	public static T Instance {
		get {
			if (instance == null) {
				instance = ScriptableObject.CreateInstance<T>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Refresh this instance.
	/// </summary>
	public void Refresh(){
		// Dropping the reference makes the next Instance read create a fresh object.
		instance = null ;
	}

}
