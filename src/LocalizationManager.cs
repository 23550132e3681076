/*
 * Serves localized strings by uid from the loaded language file and switches language by reloading
 * storage from a config resource for that language. A switch stores the choice in the current
 * profile's settings, starts the reload, then raises OnLocalizationChangedEvent so listeners can
 * refresh their text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : DataStorageManager<LocalizationData>, ILocalizationManager
{
    private List<string> supportedLanguages;
    public Action OnLocalizationChangedEvent { get; set; }

    public List<string> SupportedLanguages
    {
        get
        {
            return supportedLanguages;
        }

        set
        {
            supportedLanguages = value;
        }
    }

    public virtual string GetTextByUid(string uid, string defaultValue = "no text")
    {
        var localizationData = GetStorageItem(uid);
        if (localizationData != null)
        {
            // Turns the two-character sequence backslash-n stored in the data into real line
            // breaks.
            return localizationData.Text.Replace("\\n", Environment.NewLine);
        }

        return defaultValue;
    }

    public virtual void SetSupportedLanguages(List<string> supportedLanguages)
    {
        this.supportedLanguages = supportedLanguages;
    }

    public virtual bool IsLanguageSupported(string language)
    {
        // Requires SupportedLanguages to be set first, as the field starts null.
        return supportedLanguages.Contains(language);
    }

    public virtual int GetIndexForLocalization(string localizationName)
    {
        var index = 0;
        // Reads the list through the service instance, not this object's field; returns the last
        // matching index, or 0 when nothing matches, the same result as a match at index 0.
        for (int i = 0; i < IWService<LocalizationService, ILocalizationManager>.Instance.Manager.SupportedLanguages.Count; i++)
        {
            if (IWService<LocalizationService, ILocalizationManager>.Instance.Manager.SupportedLanguages[i].Equals(localizationName))
            {
                Debug.Log("index: " + index);
                index = i;
            }
        }

        return index;
    }

    public virtual bool SwitchLocalization(string targetLocalization)
    {
        if (IsLanguageSupported(targetLocalization))
        {
            ProfileService.Current.GameSettings.CurrentLocalization = targetLocalization;
            // E.g. target "en" loads configs/localization.en.data.
            var storagePath = string.Format("localization.{0}.data", targetLocalization);
            this.InitStorage(new ResourceConfigDataMapper<IEnumerable<LocalizationData>>("configs/" + storagePath, true), () => { });

            Debug.Log("switch localization to: " + targetLocalization);

            if (OnLocalizationChangedEvent != null)
            {
                OnLocalizationChangedEvent();
            }

            return true;
        }

        return false;
    }
}
