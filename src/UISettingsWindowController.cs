/*
 * Handles the settings window. On show, it pushes the current localization to listeners on the
 * model and logs an analytics screen event. Its commands open the credits window, restore
 * purchases, toggle sound and music, and step the language forward or back through the supported
 * list without wrapping.
 */
using UnityEngine;

public class UISettingsWindowController : IWWindowController {

	#region Implemented IWWindowController Properties & Methods

	public override IWWindowModel CreateModel()
	{
		UISettingsWindowModel windowModel = new UISettingsWindowModel();

		return windowModel;
	}

	public override void UpdateWindow(IWUIWindow window)
	{
		base.UpdateWindow(window);
	}

	/// <summary>
	/// The localization event fires after the base show, with the profile's current language.
	/// Listeners on the model can then refresh their text.
	/// </summary>
	public override void ShowWindow(IWUIWindow window)
	{
		base.ShowWindow(window);

		var windowModel = Model as UISettingsWindowModel;

		if (windowModel.OnLocalizationUpdateEvent != null)
			windowModel.OnLocalizationUpdateEvent(ProfileService.Current.GameSettings.CurrentLocalization);

		IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Screens:Settings");
	}

	#endregion

	public virtual void ShowCreditsButtonEvent()
	{
		IWUIManager.Instance.ShowWindow("CreditsWindow");
	}

	public virtual void RestorePurchasesButtonEvent()
	{
		IWService<NSIAPService, NSIAPManager>.Instance.Manager.RestorePurchases();
	}

	public virtual void ShowSupportButtonEvent()
	{
	}

	public virtual void ShowMoreGamesButtonEvent()
	{
	}

	/// <summary>
	/// The on/off flag goes to the audio manager, and the manager's resulting volume is copied into
	/// the profile settings.
	/// </summary>
	public virtual void OnChangeSound(bool state)
	{
		IWService<NSAudioService, IWAudioManager>.Instance.Manager.SoundOn = state;
		ProfileService.Current.GameSettings.SoundVolume = IWService<NSAudioService, IWAudioManager>.Instance.Manager.SoundVolume;

		UpdateWindow(Window);
	}

	public virtual void OnChangeMusic(bool state)
	{
		IWService<NSAudioService, IWAudioManager>.Instance.Manager.MusicOn = state;
		ProfileService.Current.GameSettings.MusicVolume = IWService<NSAudioService, IWAudioManager>.Instance.Manager.MusicVolume;

		UpdateWindow(Window);
	}

	public virtual void NextLocalization()
	{
		string curLocal = ProfileService.Current.GameSettings.CurrentLocalization;
		int localIndex = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetIndexForLocalization(curLocal);

		// No wrap at the end: with 3 languages and index 2, nothing is switched.
		if (localIndex + 1 < IWService<LocalizationService, ILocalizationManager>.Instance.Manager.SupportedLanguages.Count)
		{
			int nextIndex = localIndex + 1;
			string newLocal = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.SupportedLanguages [nextIndex];
			IWService<LocalizationService, ILocalizationManager>.Instance.Manager.SwitchLocalization(newLocal);
		}

		var windowModel = Model as UISettingsWindowModel;

		// The event fires whether or not the language changed.
		if (windowModel.OnLocalizationUpdateEvent != null)
			windowModel.OnLocalizationUpdateEvent(ProfileService.Current.GameSettings.CurrentLocalization);
	}

	public virtual void PrevLocalization()
	{
		string curLocal = ProfileService.Current.GameSettings.CurrentLocalization;
		int localIndex = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetIndexForLocalization(curLocal);

		// No wrap at the start: at index 0, nothing is switched.
		if (localIndex - 1 >= 0)
		{
			int nextIndex = localIndex - 1;
			string newLocal = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.SupportedLanguages [nextIndex];
			IWService<LocalizationService, ILocalizationManager>.Instance.Manager.SwitchLocalization(newLocal);
		}

		var windowModel = Model as UISettingsWindowModel;

		if (windowModel.OnLocalizationUpdateEvent != null)
			windowModel.OnLocalizationUpdateEvent(ProfileService.Current.GameSettings.CurrentLocalization);
	}
}
