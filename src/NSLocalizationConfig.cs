/*
 * Serializable record for one localization source: two identifier strings, a key column index, and
 * arrays of keys and value column indices. Each is exposed through a property that reads or
 * replaces the field without checks.
 */
using UnityEngine;

[System.Serializable]
public class NSLocalizationConfig
{
    [SerializeField]
    private string uid = null;
    [SerializeField]
    private string googleId = null;
    [SerializeField]
    private int keyColumn;
    /// <summary>
    /// Setting an array property stores the given reference, so the caller and this record share
    /// the same array.
    /// </summary>
    [SerializeField]
    private string[] localizationKeys;
    [SerializeField]
    private int[] localizationValueColumn;

    public string Uid
    {
        get
        {
            return uid;
        }
        set
        {
            uid = value;
        }
    }

    public string GoogleId
    {
        get
        {
            return googleId;
        }
        set
        {
            googleId = value;
        }
    }

    public int KeyColumn
    {
        get
        {
            return keyColumn;
        }
        set
        {
            keyColumn = value;
        }
    }

    public string[] LocalizationKeys
    {
        get
        {
            return localizationKeys;
        }
        set
        {
            localizationKeys = value;
        }
    }

    public int[] LocalizationValueColumn
    {
        get
        {
            return localizationValueColumn;
        }
        set
        {
            localizationValueColumn = value;
        }
    }
}
