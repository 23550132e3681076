/*
 * Keeps per-device settings: a device GUID, a server token, social login flags, a rate prompt
 * delay and cached in-app products. Only GetDeviceGuid has logic. It creates the GUID lazily, so
 * every later call returns the same value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalUserSettings
{
    private string deviceGuid;
    private string serverAccessToken;
    private string fbUserId;
    private bool isWasLogoutSocial;
    private bool isWasNoConnectedSocial;
    private int rateUpDelay = 10;
    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    private List<NSIAPProduct> cachedIapProducts = new List<NSIAPProduct>();

    #region public fields

    public bool IsWasNoConnectedSocial
    {
        get { return isWasNoConnectedSocial; }
        set { isWasNoConnectedSocial = value; }
    }

    public string FbUserId
    {
        get { return fbUserId; }
        set { fbUserId = value; }
    }

    public bool IsWasLogoutSocial
    {
        get { return isWasLogoutSocial; }
        set { isWasLogoutSocial = value; }
    }

    public int RateUpDelay
    {
        get { return rateUpDelay; }
        set { rateUpDelay = value; }
    }

    public string ServerAccessToken
    {
        get { return serverAccessToken; }
        set { serverAccessToken = value; }
    }

    public string DeviceGuid
    {
        get { return deviceGuid; }
        set { deviceGuid = value; }
    }

    public List<NSIAPProduct> CachedIapProducts
    {
        get { return cachedIapProducts; }
        set { cachedIapProducts = value; }
    }

    #endregion

    /// <summary>
    /// Generates a new GUID string only when none is stored or the stored one is empty. It keeps
    /// the result in deviceGuid, so the DeviceGuid property also returns it after the first call.
    /// </summary>
    public virtual string GetDeviceGuid()
    {
        if (string.IsNullOrEmpty(deviceGuid))
        {
            deviceGuid = Guid.NewGuid().ToString();
        }
        if (deviceGuid == null)
        {
            Debug.LogWarning("DeviceGuid == null");
        }

        return deviceGuid;
    }
}
