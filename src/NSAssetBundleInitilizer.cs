/*
 * On start, keeps itself across scene loads and creates a GameObject holding an
 * NSAssetBundleManager. It registers that manager with the asset bundle service and starts its
 * setup with the configured variants and an empty completion callback.
 */
using UnityEngine;
using AssetBundles;

public class NSAssetBundleInitilizer : MonoBehaviour {

	#region Parameters

	[SerializeField] string[] variants;
	[SerializeField] string targetSceneBundleName;
	[SerializeField] string targetSceneName;

	#endregion

	#region Functions

	protected virtual void Start () {
		DontDestroyOnLoad (gameObject);
		var assetManager = new GameObject ("[Asset Bundle Manager]").AddComponent<NSAssetBundleManager> ();
		NSAssetBundleService.Instance.SetManager (assetManager);
		NSAssetBundleService.Instance.Manager.Init (variants, () => {

		});
	}

	#endregion

}
