/*
 * Loads a settings ScriptableObject from Resources on first access. A throwaway instance is
 * created only to read the virtual resource name; with the default name the path is
 * iw/defaultsettings.res.
 */
using UnityEngine;

public class IWEditorSettings<T> : ScriptableObject where T : IWEditorSettings<T> {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				var settings = ScriptableObject.CreateInstance<T> ();
				instance = IWSingletonScriptable<IWResourcesManager>.Instance.LoadResource<T> ("iw/" + settings.GetResourceName () + ".res");
			}
			return instance;
		}
	}

	public virtual string GetResourceName () {
		return "defaultsettings";
	}

}
