/*
 * Settings dialog view that copies the audio manager's sound and music flags onto toggles,
 * refreshes the FB and GPGS state panels, and hides the restore purchases button. OnModelCreated
 * subscribes to the settings model's localization update event. Its handler shows the localized
 * language name in upper case.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UISettingsWindowView : UIDialogWindowView
{
    [SerializeField]
    private UIFBStatePanelViewController fbPanelViewController;

    [SerializeField]
    private UIGPGSStatePanelViewController gpgsPanelViewController;

    [SerializeField]
    private Toggle soundToggle;

    [SerializeField]
    private Toggle musicToggle;

    [SerializeField]
    private RectTransform restorePurchasesButton;

    [SerializeField]
    private TMP_Text localizationNameLabel;

    public override void OnModelCreated(IWWindowModel model)
    {
        base.OnModelCreated(model);
        UISettingsWindowModel currentModel = model as UISettingsWindowModel;
        currentModel.OnLocalizationUpdateEvent += OnLocalizationUpdateEventHandler;
    }

    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);
        UISettingsWindowModel currentModel = model as UISettingsWindowModel;
        fbPanelViewController.UpdateView();

        // Toggles are set from the audio manager on each UpdateView, so they reflect its state at
        // that moment.
        soundToggle.isOn = IWService<NSAudioService, IWAudioManager>.Instance.Manager.SoundOn;
        musicToggle.isOn = IWService<NSAudioService, IWAudioManager>.Instance.Manager.MusicOn;

        restorePurchasesButton.gameObject.SetActive(false);
        gpgsPanelViewController.gameObject.SetActive(false);
        gpgsPanelViewController.gameObject.SetActive(true);
        gpgsPanelViewController.UpdateView();

    }

    protected void OnLocalizationUpdateEventHandler(string languageName)
    {
        // The key is built from the lower-cased language name, so English looks up
        // title.lang.english. The found text, or the fallback, is then upper-cased.
        localizationNameLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.lang." + languageName.ToLower(), "no text").ToUpper();
    }
}
