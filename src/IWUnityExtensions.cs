/*
 * Extension helpers that change one axis of a Transform's position or local rotation, plus a typed
 * string parser that falls back to a default value.
 */
using UnityEngine;
using System;


public static class IWUnityExtensions {

	#region Transform

	public static void SetPositionX(this Transform t, float newX) { 
		// Transform.position returns a copy, so one axis cannot be assigned in place. The whole
		// vector is rebuilt, keeping the other two axes.
		t.position = new Vector3(newX, t.position.y, t.position.z); 
	}

	public static void SetPositionY(this Transform t, float newY) { 
		t.position = new Vector3(t.position.x, newY, t.position.z); 
	}

	public static void SetPositionZ(this Transform t, float newZ) { 
		t.position = new Vector3(t.position.x, t.position.y, newZ); 
	}

	public static void SetLocalPositionX(this Transform t, float newX) { 
		t.localPosition = new Vector3(newX, t.localPosition.y, t.localPosition.z ); 
	}

	public static void SetLocalPositionY(this Transform t, float newY) { 
		t.localPosition = new Vector3(t.localPosition.x, newY, t.localPosition.z ); 
	}

	public static void SetLocalPositionZ(this Transform t, float newZ) { 
		t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, newZ ); 
	}

	public static void SetLocalEulerAnglesX(this Transform t, float newX) { 
		// The kept axes are read back from localEulerAngles, which Unity recomputes from the
		// rotation, so they may differ from the values last set.
		t.localEulerAngles = new Vector3(newX, t.localEulerAngles.y, t.localEulerAngles.z ); 
	}

	public static void SetLocalEulerAnglesY(this Transform t, float newY) { 
		t.localEulerAngles = new Vector3(t.localEulerAngles.x, newY, t.localEulerAngles.z ); 
	}

	public static void SetLocalEulerAnglesZ(this Transform t, float newZ) { 
		t.localEulerAngles = new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, newZ ); 
	}

	#endregion

	#region Try Parse

	public static T TryParse<T>(string val, T defaultValue) {
		var type = typeof(T);
		// Chooses by the type's full name. TryParse<int>("42", 0) gives 42 and
		// TryParse<int>("abc", 7) gives 7. Strings come back as given, and any other type, such as
		// bool, returns the default.
		switch (type.ToString()) {
		case "System.Int32" :
			int intVal;
			var success = int.TryParse (val, out intVal);
			return success ? (T)Convert.ChangeType (intVal, typeof(T)) : defaultValue;
		case "System.Single" :
			float floatVal;
			success = float.TryParse (val, out floatVal);
			return success ? (T)Convert.ChangeType (floatVal, typeof(T)) : defaultValue;
		case "System.String" :
			return (T)Convert.ChangeType (val, typeof(T));
		default :
			return defaultValue;
		}
	}

	#endregion
}
