/*
 * Settings asset that holds a serialized array of config names, exposed as-is, and names its
 * resource through the GetResourceName override.
 */
using UnityEngine;

public class NSConfigsSettings : IWEditorSettings<NSConfigsSettings>
{
    [SerializeField]
    private string[] configNames;

    public string[] ConfigNames
    {
        get
        {
            return configNames;
        }
        set
        {
            configNames = value;
        }
    }

    public override string GetResourceName()
    {
        return "configs.settings";
    }
}
