/*
 * Serializable holder for service identifiers, keys and shop item uids, plus gameplay timing and
 * limit values. Each value is a private field behind a public property, and every property except
 * WatchAdShopItemUid has a setter, so loaded settings can overwrite it. Fields without an
 * initializer start as null or 0, and the dictionaries start empty rather than null.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RRConfig {
	
	/// <summary>
	/// Achievement ids for each platform, keyed by string. This map and the iOS one below start
	/// empty and can be replaced whole through their setters.
	/// </summary>
	private Dictionary<string, string> androidAchivementUids = new Dictionary<string, string>();
	public Dictionary<string, string> AndroidAchivementUids { get { return androidAchivementUids; } set { androidAchivementUids = value; } }

	private Dictionary<string, string> iosAchivementUids = new Dictionary<string, string>();
	public Dictionary<string, string> IosAchivementUids { get { return iosAchivementUids; } set { iosAchivementUids = value; } }

	/// <summary>
	/// These shop item uids have non-empty defaults, so reading them before any settings are
	/// applied gives a defined string rather than null.
	/// </summary>
	private string kongLoginShopItemUid = "shopitem.consumable.coins.kong.login";
	public string KongLoginShopItemUid { get { return kongLoginShopItemUid; } set { kongLoginShopItemUid = value; } }

	private string fBLoginShopItemUid = "shopitem.consumable.coins.fb.login";
	public string FBLoginShopItemUid { get { return fBLoginShopItemUid; } set { fBLoginShopItemUid = value; } }

	private string specAdRewardShopItemUid = "shopitem.consumable.coins.spec.ad";
	public string SpecAdRewardShopItemUid { get { return specAdRewardShopItemUid; } set { specAdRewardShopItemUid = value; } }

	/// <summary>
	/// Because this is a const, WatchAdShopItemUid has no setter, and unlike the three uids above
	/// its value cannot be changed per config.
	/// </summary>
	private const string watchAdShopItemUid = "shopitem.consumable.coins.free.ad";
	public string WatchAdShopItemUid { get { return watchAdShopItemUid; } }

	private string androidIapKey = "androidIapKey";
	public string AndroidIapKey { get { return androidIapKey; } set { androidIapKey = value; } }

	/// <summary>
	/// The keys, ids and tokens from here down have no initializer. Strings read as null and
	/// numeric ids as 0 until something sets them.
	/// </summary>
	private string  superSonicAndroidApiKey;
	public string SuperSonicAndroidApiKey { get { return superSonicAndroidApiKey; } set { superSonicAndroidApiKey = value; } }
	
	private string superSonicIosApiKey;
	public string SuperSonicIosApiKey { get { return superSonicIosApiKey; } set { superSonicIosApiKey = value; } }

	/// <summary>
	/// Each platform gets a Prod and a Sand pair of app id and key. This class only stores both
	/// pairs and never chooses between them.
	/// </summary>
	private int swrveAndroidAppIdProd;
	public int SwrveAndroidAppIdProd { get { return swrveAndroidAppIdProd; } set { swrveAndroidAppIdProd = value; } }

	private string swrveAndroidApiKeyProd;
	public string SwrveAndroidApiKeyProd { get { return swrveAndroidApiKeyProd; } set { swrveAndroidApiKeyProd = value; } }


	private int swrveIosAppIdProd;
	public int SwrveIosAppIdProd { get { return swrveIosAppIdProd; } set { swrveIosAppIdProd = value; } }
	
	private string swrveIosApiKeyProd;
	public string SwrveIosApiKeyProd { get { return swrveIosApiKeyProd; } set { swrveIosApiKeyProd = value; } }

	private int swrveAndroidAppIdSand;
	public int SwrveAndroidAppIdSand { get { return swrveAndroidAppIdSand; } set { swrveAndroidAppIdSand = value; } }

	private string swrveAndroidApiKeySand;
	public string SwrveAndroidApiKeySand { get { return swrveAndroidApiKeySand; } set { swrveAndroidApiKeySand = value; } }


	
	private int swrveIosAppIdSand;
	public int SwrveIosAppIdSand { get { return swrveIosAppIdSand; } set { swrveIosAppIdSand = value; } }
	
	private string swrveIosApiKeySand;
	public string SwrveIosApiKeySand { get { return swrveIosApiKeySand; } set { swrveIosApiKeySand = value; } }

	private string adjustAppToken;
	public string AdjustAppToken { get { return adjustAppToken; } set { adjustAppToken = value; } }

	private string adjustSaleEventToken;
	public string AdjustSaleEventToken { get { return adjustSaleEventToken; } set { adjustSaleEventToken = value; } }

	private string adjustInstallEventToken;
	public string AdjustInstallEventToken { get { return adjustInstallEventToken; } set { adjustInstallEventToken = value; } }

	private string adjustSessionEventToken;
	public string AdjustSessionEventToken { get { return adjustSessionEventToken; } set { adjustSessionEventToken = value; } }
	
	private string packageId;
	public string PackageId { get { return packageId; } set { packageId = value; } }
	
	private long kongGameId;
	public long KongGameId { get { return kongGameId; } set { kongGameId = value; } }
	
	private string kongMobileAPIKey;
	public string KongMobileAPIKey { get { return kongMobileAPIKey; } set { kongMobileAPIKey = value; } }

	private string kongServerAPIKey;
	public string KongServerAPIKey { get { return kongServerAPIKey; } set { kongServerAPIKey = value; } }

	private string kongPlatformAppId;
	public string KongPlatformAppId { get { return kongPlatformAppId; } set { kongPlatformAppId = value; } }
	
	/// <summary>
	/// Starts empty; this class only stores the string keys and long values and gives them no
	/// meaning.
	/// </summary>
	private Dictionary<string, long> dailyLocalNotifications = new Dictionary<string, long>();
	public Dictionary<string, long> DailyLocalNotifications { get { return dailyLocalNotifications; } set { dailyLocalNotifications = value; } }

	/// <summary>
	/// Gameplay tuning defaults follow: countdown 3, multiplier 1.3, max order complexity 5, revive
	/// time 5, ambulance delay 2 and revive show delay 5. None is range-checked here, so a zero or
	/// negative value set through a setter passes through unchanged.
	/// </summary>
	private float countdownTime = 3f;
	public float CountdownTime { get { return countdownTime; } set { countdownTime = value; } }
	
	private float countdownMultiplyCoef = 1.3f;
	public float CountdownMultiplyCoef { get { return countdownMultiplyCoef; } set { countdownMultiplyCoef = value; } }
	
	private int maxOrderComplexity = 5;
	public int MaxOrderComplexity { get { return maxOrderComplexity; } set { maxOrderComplexity = value; } }

	private float reviveTime = 5.0f;
	public float ReviveTime { get { return reviveTime; } set { reviveTime = value; } }

	private float ambulanceComeDelay = 2.0f;
	public float AmbulanceComeDelay { get { return ambulanceComeDelay; } set { ambulanceComeDelay = value; } }

	private float reviveShowDelay = 5.0f;
	public float ReviveShowDelay { get { return reviveShowDelay; } set { reviveShowDelay = value; } }
}
