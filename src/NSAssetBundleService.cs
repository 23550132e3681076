/*
 * A service singleton that gives global access to the shared NSAssetBundleManager.
 */
using UnityEngine;

public class NSAssetBundleService :  IWService<NSAssetBundleService,NSAssetBundleManager>{
	
}
