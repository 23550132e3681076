/// <summary>
/// Stages of start-up: profile, localization, object caching and UI.
/// </summary>
public enum InitilizationEventType
{
    Profile,
    Localization,
    CachingObjects,
    UI
}
