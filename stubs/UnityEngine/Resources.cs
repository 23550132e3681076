// Stand-in for UnityEngine.Resources, TextAsset and ScriptableObject (Unity engine): assets that
// the game loads by path from the Resources folder (src/Resources, copied next to the binaries):
// <path>.bytes/.txt/.json is a TextAsset, <path>.prefab a GameObject template and <path>.asset a
// ScriptableObject (both read by PrefabReader.cs). Loaded assets are cached until Engine.Reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>The Resources folder; the host may point it elsewhere.</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Reset()
        {
            loaded.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (!loaded.TryGetValue(path, out asset))
            {
                asset = LoadFile(path);
                if (asset != null)
                {
                    loaded[path] = asset;
                }
            }
            if (asset is GameObject prefab && typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return prefab.GetComponent(systemTypeInstance);
            }
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        // A prefab or asset is cached before its references are read, so that references may go round.
        internal static void Remember(string path, Object asset)
        {
            loaded[path] = asset;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest { asset = Load(path), isDone = true };
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }

        private static Object LoadFile(string path)
        {
            string directory = Path.GetDirectoryName(Path.Combine(Root, path));
            string fileName = Path.GetFileName(path);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string file = Directory.GetFiles(directory, fileName + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == fileName)
                .OrderBy(f => f).FirstOrDefault();
            if (file == null)
            {
                return null;
            }
            string extension = Path.GetExtension(file);
            if (extension == ".bytes" || extension == ".txt" || extension == ".json")
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = fileName };
            }
            if (extension == ".prefab")
            {
                return PrefabReader.ReadPrefab(path, File.ReadAllText(file));
            }
            if (extension == ".asset")
            {
                return PrefabReader.ReadAsset(path, File.ReadAllText(file));
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            Engine.ScriptableObjectCreated(instance);
            return instance;
        }
    }
}
