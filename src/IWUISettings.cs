/*
 * UI settings asset holding the z distance between stacked windows. Instance caches the base
 * class's loaded asset, or a fresh instance with defaults when none loads.
 */
using UnityEngine;

public class IWUISettings : IWEditorSettings<IWUISettings>
{
    #region Variables

    /// <summary>
    /// Cached once found, so the base Instance is consulted only while this is null.
    /// </summary>
    private static IWUISettings settings;

    [SerializeField]
    private float windowStep = 100f;

    #endregion

    #region Properties

    // The asset iw/ui.settings.res, or the defaults when there is none.
    public static new IWUISettings Instance
    {
        get
        {
            if (settings == null)
            {
                settings = IWEditorSettings<IWUISettings>.Instance;
                // A fresh instance keeps the field initializer, so WindowStep is then 100.
                if (settings == null)
                {
                    settings = CreateInstance<IWUISettings>();
                }
            }
            return settings;
        }
    }

    public float WindowStep
    {
        get
        {
            return windowStep;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// The resource name that the base settings class loads the asset by.
    /// </summary>
    public override string GetResourceName()
    {
        return "ui.settings";
    }

    #endregion
}
