/*
 * Loads a typed object from a JSON text asset in Unity's Resources and writes one back as a text
 * file. LoadData reads the asset at dataPath, runs its bytes through CipherUtility when encryption
 * is on, deserializes with Newtonsoft.Json and reports through the callback. When the asset is not
 * found, the callback gets default(T) and a message instead.
 */
using System;
using UnityEngine;
using System.IO;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

public class ResourceConfigDataMapper<T> : IDataMapper<T> {

    private string dataPath;
    private bool isUseEncripting;

    public ResourceConfigDataMapper (string dataPath, bool isUseEncripting)
    {
        this.dataPath = dataPath;
        this.isUseEncripting = isUseEncripting;
    }

    public void LoadData (Action<T, string> onComplete)
    {
        TextAsset resource = (TextAsset)Resources.Load(dataPath, typeof(TextAsset));

        if (resource != null) {

            string json = string.Empty;

            // With encryption on, the bytes become a string through CipherUtility and are then
            // decrypted; otherwise they are read as UTF-8.
            if(isUseEncripting){

                string enc = CipherUtility.GetString(resource.bytes);
                json = CipherUtility.Decrypt(enc);

            }else{

                UTF8Encoding enc = new UTF8Encoding();
                json = enc.GetString(resource.bytes);

            }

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

    public void UploadData (T data, Action<string> onComplete)
    {
        string json = JsonConvert.SerializeObject(data);
        // For dataPath "cfg/shop" this creates the folder TempConfigs/cfg/shop and writes
        // TempConfigs/cfg/shop.txt beside it, replacing any earlier file.
        string directory = string.Format("{0}/TempConfigs/{1}",Application.dataPath, this.dataPath);
        Directory.CreateDirectory(directory);
        StreamWriter w = new StreamWriter(directory + ".txt", false, Encoding.UTF8);
        w.Write(json);
        w.Close();

        if (onComplete != null) {
            onComplete(null);
        }
    }
}
