/*
 * Holds one localized string keyed by uid; LocalizationManager loads these per language and looks
 * up Text by Uid.
 */
using UnityEngine;

public class LocalizationData : IStorageItem
{
    private string uid;

    private string text;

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

    public string Text
    {
        get
        {
            return text;
        }

        set
        {
            text = value;
        }
    }
}
