/*
 * Stores a typed object as JSON under one key in ObscuredPrefs: UploadData serializes and saves
 * it, and LoadData reads the string back and deserializes it. Both methods call their callback
 * before returning and pass no error message.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

public class StoragePlayerPrefsDataMapper<T> : IDataMapper<T> {

    private string dataPath;
    public StoragePlayerPrefsDataMapper (string dataPath)
    {
        this.dataPath = dataPath;
    }

    public void LoadData (Action<T, string> onComplete)
    {

        string json = ObscuredPrefs.GetString(dataPath);

        T obj = JsonConvert.DeserializeObject<T>(json);
        if (onComplete != null) {
            onComplete(obj, null);
        }

    }

    public void UploadData(T data, Action<string> onComplete)
    {
        string json = JsonConvert.SerializeObject(data);
        ObscuredPrefs.SetString(dataPath, json);

        if (onComplete != null) {
            onComplete(null);
        }

    }
}
