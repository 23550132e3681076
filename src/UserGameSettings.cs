/*
 * Per-profile game settings: a localization name that lazily defaults to the system language's
 * enum name, plus sound and music volumes that start at 1.
 */
using System;
using UnityEngine;

[Serializable]

public class UserGameSettings
{
    private string currentLocalization;

    #region public fields
    public string CurrentLocalization
    {
        get
        {
            if (currentLocalization == null)
            {
                currentLocalization = Application.systemLanguage.ToString();
            }
            return currentLocalization;
        }
        set { currentLocalization = value; }
    }

    public float SoundVolume { get; set; }
    public float MusicVolume { get; set; }
    #endregion

    public UserGameSettings()
    {
        SoundVolume = 1;
        MusicVolume = 1;
    }
}
