/*
 * Renders the pause window. InitView pairs each linker with its mission panel controller.
 * UpdateView fills the panels from the model's mission list and shows a "coming soon" label when
 * no mission is present. The panel slides in from above while the backdrop fades to half opacity,
 * and both reverse on close. Each tween uses SetUpdate(true), so in DOTween it runs independently
 * of Time.timeScale.
 */
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;

public class UIPauseWindowView : IWUIWindowView
{
    [SerializeField]
    private RectTransform viewAnchor;
    [SerializeField]
    private UnityEngine.UI.Image backFade;
    [SerializeField]
    private IWUISubWindowLinker[] missionPanelLinkers;
    /// <summary>
    /// Parallel to missionPanelLinkers: panel i is resolved from linker i in InitView.
    /// </summary>
    private UIMissionPanelViewController[] missionPanels;
    [SerializeField]
    private TMPro.TMP_Text missionsCommingSoonLabel;

    public override void InitView(IWWindowModel model)
    {
        base.InitView(model);

        missionPanels = new UIMissionPanelViewController[missionPanelLinkers.Length];

        for (int i = 0; i < missionPanelLinkers.Length; i++)
        {
            missionPanels[i] = missionPanelLinkers[i].GetComponentInChildren<UIMissionPanelViewController>();
        }
    }

    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        UIPauseWindowModel pauseModel = model as UIPauseWindowModel;

        int activeMissions = 0;

        // With a null list, the panels and the label visibility stay as they were.
        if (pauseModel.CurrentMissions != null)
        {
            for (int i = 0; i < missionPanels.Length; i++)
            {
                // Panels beyond the list's length show null, and missions beyond the panel count
                // are not shown.
                if (i < pauseModel.CurrentMissions.Count)
                {
                    missionPanels[i].UpdateView(pauseModel.CurrentMissions[i]);

                    // Null entries are passed to their panel but not counted, so a list of only
                    // nulls shows the "coming soon" label.
                    if (pauseModel.CurrentMissions[i] != null)
                    {
                        activeMissions++;
                    }
                }
                else
                {
                    missionPanels[i].UpdateView(null);
                }
            }

            if (activeMissions <= 0)
            {
                missionsCommingSoonLabel.gameObject.SetActive(true);
            }
            else
            {
                missionsCommingSoonLabel.gameObject.SetActive(false);
            }
        }

        missionsCommingSoonLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.missions.coomingsoon", "no text");
    }

    public override void OnViewShow()
    {
        base.OnViewShow();
        // The panel starts 2048 units above its resting position and eases down to zero over 0.5
        // s.
        viewAnchor.anchoredPosition = new Vector2(0, 2048f);
        // SetUpdate(true) makes the tween ignore the time scale, so the animation still plays
        // while the game is paused.
        viewAnchor.DOAnchorPos(new Vector2(0f, 0f), 0.5f).SetEase(Ease.OutBack).SetUpdate(true);

        backFade.color = new Color(backFade.color.r, backFade.color.g, backFade.color.b, 0f);
        backFade.DOFade(0.5f, 0.5f).SetUpdate(true);
    }

    public override void OnViewClose()
    {
        base.OnViewClose();

        // Reverses the show animation: the panel slides back up by 2048 units and the backdrop
        // fades to 0, also independent of time scale.
        viewAnchor.DOAnchorPos(new Vector2(0f, 2048f), 0.5f).SetEase(Ease.InBack).SetUpdate(true);
        backFade.DOFade(0f, 0.5f).SetUpdate(true);
    }
}
