using UnityEngine;

/// <summary>
/// Exposes localization only through ILocalizationManager.
/// </summary>
public class LocalizationService : IWService<LocalizationService, ILocalizationManager>
{
}
