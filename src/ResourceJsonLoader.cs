/*
 * Loads a UTF-8 JSON text asset from Resources and deserializes it to T. The callback gets the
 * object, or default(T) with a message naming dataPath when no asset is found. The path is given
 * per call and nothing is decrypted.
 */
using System;
using UnityEngine;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

public class ResourceJsonLoader {

	public ResourceJsonLoader(){}

	public void LoadData<T>(string dataPath, Action<T, string> onComplete){

		TextAsset resource = (TextAsset) Resources.Load(dataPath, typeof(TextAsset));
		if (resource != null) {


			string json = string.Empty;
				UTF8Encoding enc = new UTF8Encoding();
				json = enc.GetString(resource.bytes);


			T obj = JsonConvert.DeserializeObject<T>(json);
			if (onComplete != null) {
				onComplete(obj, null);
			}
		} else {
			if (onComplete != null) {
				onComplete(default(T), "resource not founded: " + dataPath);
			}
		}

	}

}
