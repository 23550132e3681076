/*
 * Settings asset holding the supported language names and a list of NSLocalizationConfig entries.
 * Both start as empty lists, and each property reads or replaces its list directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class NSLocalizationSettings : IWEditorSettings<NSLocalizationSettings>
{
    [SerializeField]
    private List<string> supportedLanguages = new List<string>();
    [SerializeField]
    private List<NSLocalizationConfig> localizationConfigs = new List<NSLocalizationConfig>();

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

    public List<NSLocalizationConfig> LocalizationConfigs
    {
        get
        {
            return localizationConfigs;
        }
        set
        {
            localizationConfigs = value;
        }
    }

    /// <summary>
    /// This is the name the generic settings base receives through this override.
    /// </summary>
    public override string GetResourceName()
    {
        return "localization.settings";
    }
}
