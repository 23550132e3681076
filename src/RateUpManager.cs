/*
 * Opens the app's Google Play store page. Init builds the link from the package id in the config,
 * so Init must run before OpenRateUp.
 */
using UnityEngine;

public class RateUpManager
{
    private string storeUrl;

    public virtual void Init()
    {
        storeUrl = "https://play.google.com/store/apps/details?id=" + IWService<ConfigService, RRConfig>.Instance.Manager.PackageId;
    }

    public virtual void OpenRateUp()
    {
        Debug.Log("[RateUp] open store page");
        Application.OpenURL(storeUrl);
    }
}
