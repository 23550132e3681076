/*
 * Wraps the AssetBundles loader. Init points the loader at the streaming assets folder and applies
 * the active variants. CacheAssetBundles then loads named bundles and indexes every asset they
 * hold by asset name. GetAssetByUid reads only that flat name index, so the bundle name passed in
 * is not used. UnloadCachedAssetBundles drops the bundles and the index together.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using Object = UnityEngine.Object;

public class NSAssetBundleManager : MonoBehaviour {

	#region Parameters

	/// <summary>
	/// A flat index from asset name to asset across all cached bundles; a later asset with the same
	/// name replaces an earlier one.
	/// </summary>
	Dictionary<string, Object> cachedAssets = new Dictionary<string, Object>();
	Dictionary<string, LoadedAssetBundle> cachedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
	string[] currentVariants;

	public Dictionary<string, Object> CachedAssets {
		get {
			return cachedAssets;
		}
		set {
			cachedAssets = value;
		}
	}

	public Dictionary<string, LoadedAssetBundle> CachedAssetBundles {
		get {
			return cachedAssetBundles;
		}
		set {
			cachedAssetBundles = value;
		}
	}

	public string[] CurrentVariants {
		get {
			return currentVariants;
		}
		set {
			currentVariants = value; 
			AssetBundleManager.ActiveVariants = currentVariants;
		}
	}

	#endregion

	#region Initilizations

	public void Init (string[] variants, System.Action onComplete) {
		// Stored in the field directly rather than through CurrentVariants, so the loader only
		// sees the variants once Initialize applies them.
		currentVariants = variants;
		StartCoroutine (Initialize (onComplete));
	}

	protected virtual void Start () {
		DontDestroyOnLoad (gameObject);
	}

	#endregion

	#region Functions

	public virtual void UnloadCachedAssetBundles () {
		foreach (var bundle in cachedAssetBundles) {
			// Unloading with true also unloads the assets already loaded from each bundle.
			bundle.Value.m_AssetBundle.Unload (true);
		}
		cachedAssetBundles.Clear ();
		cachedAssets.Clear ();
	}

	protected virtual IEnumerator CacheAssetBundlesCoroutine (string[] bundles, System.Action onCompete) {
		foreach (var bundleName in bundles) {
			if (!cachedAssetBundles.ContainsKey (bundleName)) {
				// The asset request is awaited so the bundle is loaded before it is fetched. A
				// bundle that reports an error is skipped and not cached, so a later call tries it
				// again.
				AssetBundleLoadAssetOperation bundleRequest = AssetBundleManager.LoadAssetAsync (bundleName, "_sprite", typeof(GameObject));
				yield return StartCoroutine (bundleRequest);
				string error = string.Empty;
				LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle (AssetBundleManager.RemapVariantName (bundleName), out error);
				if (!string.IsNullOrEmpty (error)) {
					continue;
				}
				cachedAssetBundles.Add (bundleName, bundle);
				var currentAssetsObject = GetAllCachedAssets (bundleName);
				for (int i = 0; i < currentAssetsObject.Length; i++) {
					cachedAssets [currentAssetsObject [i].name] = currentAssetsObject [i];
				}
			}
		}
		if (onCompete != null) {
			onCompete ();
		}
	}

	public virtual void CacheAssetBundles (string[] bundles, System.Action onCompete) { 
		StartCoroutine (CacheAssetBundlesCoroutine (bundles, onCompete));
	}

	public T GetAssetByUid<T> (string assetName, string bundleName = "") where T : Object {
		if (cachedAssets.ContainsKey (assetName)) {
			// Returns null both when the name is missing and when the stored asset is not a T.
			return cachedAssets [assetName] as T;
		}
		return null;
	}

	public Sprite GetSpriteFromSpriteSheet (string bundleName, string assetName, string spriteName) {
		// Only spriteName is used; the bundle name and asset name are ignored.
		var result = GetAssetByUid<Sprite> (spriteName, string.Empty);
		return result;
	}

	public Object[] GetAllCachedAssets (string bundleName) {
		var msg = string.Empty;
		var assetBundle = AssetBundleManager.GetLoadedAssetBundle (AssetBundleManager.RemapVariantName (bundleName), out msg);
		if (!string.IsNullOrEmpty (msg)) {
			Debug.Log ("[AssetBundleManager] Loading Bundle Error: " + msg);
			return null;
		}
		if (assetBundle != null) {
			return assetBundle.m_AssetBundle.LoadAllAssets ();
		}
		return null;
	}

	IEnumerator Initialize (System.Action onComplete) {
		DontDestroyOnLoad (gameObject);
		AssetBundleManager.logMode = AssetBundleManager.LogMode.All;
		AssetBundleManager.SetSourceAssetBundleURL (Application.streamingAssetsPath + "/");
		var request = AssetBundleManager.Initialize ();

		if (request != null) {
			yield return StartCoroutine (request);
		}
		AssetBundleManager.ActiveVariants = currentVariants;
		yield return new WaitForSeconds (1f);

		if (onComplete != null) {
			onComplete ();
		}

	}

	#endregion
}
