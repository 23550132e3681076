/*
 * Looks up localized text by uid with a fallback value, lists supported languages, switches
 * language and signals the switch through a callback.
 */
using System;
using System.Collections.Generic;

public interface ILocalizationManager
{
    Action OnLocalizationChangedEvent { get; set; }

    List<string> SupportedLanguages { get; }

    string GetTextByUid(string uid, string defaultValue = "no text");

    int GetIndexForLocalization(string localizationName);

    bool SwitchLocalization(string targetLocalization);
}
