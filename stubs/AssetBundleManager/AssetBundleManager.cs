// Stand-in for the AssetBundleManager sample (namespace AssetBundles): a bundle is a folder under
// Resources. Loading asset A of bundle B loads Resources "B/A"; the bundle then counts as loaded and
// holds that asset, or, when nothing is there, reports an error. Operations finish one frame later
// when yielded from a coroutine. There is no manifest and no variant, so names stay as they are.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AssetBundles
{
    public static class AssetBundleManager
    {
        public enum LogMode
        {
            All
        }

        private static readonly Dictionary<string, LoadedAssetBundle> loaded = new Dictionary<string, LoadedAssetBundle>();
        private static readonly Dictionary<string, string> errors = new Dictionary<string, string>();

        public static LogMode logMode { get; set; }

        public static string[] ActiveVariants { get; set; }

        public static void SetSourceAssetBundleURL(string absolutePath)
        {
        }

        public static AssetBundleLoadManifestOperation Initialize()
        {
            return new AssetBundleLoadManifestOperation();
        }

        public static string RemapVariantName(string assetBundleName)
        {
            return assetBundleName;
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            Object asset = Resources.Load(assetBundleName + "/" + assetName, type);
            loaded.Remove(assetBundleName);
            errors.Remove(assetBundleName);
            if (asset != null)
            {
                loaded[assetBundleName] = new LoadedAssetBundle(new AssetBundle(new[] { asset }));
            }
            else
            {
                errors[assetBundleName] = "There is no asset bundle " + assetBundleName + " with " + assetName + " in Resources";
                Debug.Log("[AssetBundleManager] " + errors[assetBundleName]);
            }
            return new AssetBundleLoadAssetOperation();
        }

        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            LoadedAssetBundle bundle;
            loaded.TryGetValue(assetBundleName, out bundle);
            errors.TryGetValue(assetBundleName, out error);
            return bundle;
        }
    }

    public class LoadedAssetBundle
    {
        public AssetBundle m_AssetBundle;

        internal LoadedAssetBundle(AssetBundle assetBundle)
        {
            m_AssetBundle = assetBundle;
        }
    }

    public class AssetBundleLoadAssetOperation : IEnumerator
    {
        private bool waited;

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            bool wait = !waited;
            waited = true;
            return wait;
        }

        public void Reset()
        {
        }
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperation
    {
    }
}
