/*
 * Renders the missions window. InitView pairs each linker with its mission panel controller and
 * draws the progress bar and unit marker. UpdateView fills the panels from the model's mission
 * list, switches between the footer and the "coming soon" label, and redraws the progress bar and
 * marker from the same statistics. The marker's x position follows the ratio of completed missions
 * to the total.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIMissionsWindowView : UIMainPanelView
{
    [SerializeField]
    private IWUISubWindowLinker[] missionPanelLinkers;
    [SerializeField]
    private UIValueProgressBar missionsProgressBar;
    [SerializeField]
    private Image unitIcon;
    [SerializeField]
    private RectTransform gpgsIcon;
    [SerializeField]
    private RectTransform gameCenterIcon;
    [SerializeField]
    private TMPro.TMP_Text footerLabel;
    [SerializeField]
    private TMPro.TMP_Text missionsCommingSoonLabel;
    /// <summary>
    /// Parallel to missionPanelLinkers: panel i is resolved from linker i in InitView.
    /// </summary>
    private UIMissionPanelViewController[] missionPanels;

    public override void InitView(IWWindowModel model)
    {
        base.InitView(model);

        missionPanels = new UIMissionPanelViewController[missionPanelLinkers.Length];

        for(int i=0; i < missionPanelLinkers.Length; i++)
        {
            missionPanels[i] = missionPanelLinkers[i].GetComponentInChildren<UIMissionPanelViewController>();
        }

        int total = IWService<MissionsService, IMissionsManager>.Instance.Manager.GetTotalMissionsCount();
        // Completed missions come from the profile statistic "missions.completed", while the total
        // comes from the missions manager.
        int completed = ProfileService.Current.Statistic.GetStat("missions.completed");

        // The localized range text is formatted with completed as argument 0 and total as argument
        // 1.
        missionsProgressBar.UpdateView(total, completed, string.Format( IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.missions.range", "no text"), completed, total));

        UnitStorageItem unitStorageItem = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitsItemByType(ProfileService.Current.SelectedUnit);
        unitIcon.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById(unitStorageItem.Uid);

        // Mathf.Lerp clamps its factor to 0..1, so for example 3 of 12 completed gives 0.25 and x
        // = -180, and a completed count above the total stays at 360. The y position is kept
        // unchanged.
        unitIcon.rectTransform.anchoredPosition = new Vector2(Mathf.Lerp(-360f, 360f, (float)completed / (float)total), unitIcon.rectTransform.anchoredPosition.y);
    }

    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        // Reads the stored Model property rather than the model parameter.
        UIMissionsWindowModel missionsModel = Model as UIMissionsWindowModel;
        int activeMissions = 0;

        // When the list is null, the panels and the two labels keep whatever state they had
        // before.
        if (missionsModel.CurrentMissions != null)
        {
            for (int i = 0; i < missionPanels.Length; i++)
            {
                // A list shorter than the panel array leaves the extra panels showing null. A list
                // longer than the array has its extra missions left undisplayed.
                if (i < missionsModel.CurrentMissions.Count)
                {
                    missionPanels[i].UpdateView(missionsModel.CurrentMissions[i]);

                    // Null entries are still passed to their panel but are not counted, so a list
                    // of only nulls shows the "coming soon" label.
                    if(missionsModel.CurrentMissions[i] != null)
                    {
                        activeMissions++;
                    }
                }
                else
                {
                    missionPanels[i].UpdateView(null);
                }
            }

            if(activeMissions <= 0)
            {
                footerLabel.gameObject.SetActive(false);
                missionsCommingSoonLabel.gameObject.SetActive(true);
            }
            else
            {
                footerLabel.gameObject.SetActive(true);
                missionsCommingSoonLabel.gameObject.SetActive(false);
            }
        }

        // Both label texts are set on every update, whether or not the label is visible.
        footerLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.missions.footer", "no text");
        missionsCommingSoonLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.missions.coomingsoon", "no text");

        int total = IWService<MissionsService, IMissionsManager>.Instance.Manager.GetTotalMissionsCount();
        int completed = ProfileService.Current.Statistic.GetStat("missions.completed");

        missionsProgressBar.UpdateView(total, completed, string.Format(IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.missions.range", "no text"), completed, total));

        UnitStorageItem unitStorageItem = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitsItemByType(ProfileService.Current.SelectedUnit);
        unitIcon.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById(unitStorageItem.Uid);

        unitIcon.rectTransform.anchoredPosition = new Vector2(Mathf.Lerp(-360f, 360f, (float)completed / (float)total), unitIcon.rectTransform.anchoredPosition.y);

        // The Game Center icon is always hidden here and the Google Play Games icon is always
        // shown.
        gameCenterIcon.gameObject.SetActive(false);
        gpgsIcon.gameObject.SetActive(true);
    }
}
