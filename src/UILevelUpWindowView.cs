/*
 * Plays the level-up celebration when the model raises its show event. A fixed 100-coin reward is
 * added to the profile at once. A timed sequence then fills the experience bar, switches the level
 * number, fades the panels, updates a cash panel and counts the reward label down. If the new
 * level unlocks a hero, an unlock panel is shown and the window stays open; otherwise the sequence
 * closes the window itself. The window slides in from below on show and slides out on close, and
 * it fires the model's close event only after the slide ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;

public class UILevelUpWindowView : IWUIWindowView
{
    [SerializeField]
    private RectTransform viewAnchor;

    [SerializeField]
    private UIUserLevelBarViewController userLevelBarViewController;
    [SerializeField]
    private TMP_Text rewardTopLevelLabel;
    [SerializeField]
    private TMP_Text expRangeLabel;

    [SerializeField]
    private CanvasGroup experienceLevelPanel;
    [SerializeField]
    private LayoutElement experienceLevelPanelLayoutElement;

    [SerializeField]
    private CanvasGroup rewardPanel;

    [SerializeField]
    private CanvasGroup unlockPanel;
    [SerializeField]
    private Image newHeroIcon;
    [SerializeField]
    private TMP_Text newHeroNameLabel;

    [SerializeField]
    private TMP_Text rewardLabel;
    [SerializeField]
    private Image rewardIcon;

    private UICashPanelViewController cashPanelViewController;

    private int rewardAmount;

    /// <summary>
    /// The setter also rewrites the label, so the tween near the end of the sequence counts the
    /// displayed reward from 100 down to 0 through it.
    /// </summary>
    public int RewardAmount
    {
        get
        {
            return rewardAmount;
        }
        set
        {
            rewardAmount = value;
            rewardLabel.text = rewardAmount.ToString();
        }
    }

    public override void InitView(IWWindowModel model)
    {
        base.InitView(model);
    }

    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        UILevelUpWindowModel viewModel = model as UILevelUpWindowModel;
    }

    public override void OnModelCreated(IWWindowModel model)
    {
        base.OnModelCreated(model);

        UILevelUpWindowModel viewModel = model as UILevelUpWindowModel;
        viewModel.OnShowLevelUpEvent += OnShowLevelUpEventHandler;
    }

    protected virtual void OnShowLevelUpEventHandler()
    {
        PlayExperienceAnimation();
    }

    public override void OnViewShow()
    {
        base.OnViewShow();

        // Starts far below the screen and eases up to its resting height over half a second.
        viewAnchor.anchoredPosition = new Vector2(0.0f, -2048.0f);
        viewAnchor.DOAnchorPos(new Vector2(0.0f, -635.0f), 0.5f).SetEase(Ease.OutCubic);
    }

    public override void OnViewClose()
    {
        base.OnViewClose();

		UILevelUpWindowModel windowModel = Model as UILevelUpWindowModel;

        DOTween.Sequence()
            .Append(viewAnchor.DOAnchorPos(new Vector2(0.0f, -2048.0f), 0.5f).SetEase(Ease.OutCubic))
            .AppendCallback(() =>
            {
                // Raised from the sequence callback, so listeners hear of the close only after the
                // 0.5-second slide-out finishes.
                windowModel.OnCloseLevelUpEvent?.Invoke();
            });
    }

    protected virtual void ApplyReward()
    {
        Cash cash = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins];
        cash.Amount += RewardAmount;
    }

    protected virtual void PlayExperienceAnimation()
    {
        // The reward is added to the coin balance before any animation, so the cash panel later
        // moves toward a balance that already includes it.
        RewardAmount = 100;
        ApplyReward();

        if(UICashPanelViewController.ActiveCashPanels.Count > 0)
        {
            // With no active cash panel the field keeps whatever it held before, and the cash
            // panel step is skipped only when that value is null.
            cashPanelViewController = UICashPanelViewController.ActiveCashPanels[0];
        }

        int currentLevel = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel.CurrentLevel;

        UnitStorageItem levelUpUnitItem = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitUnlockedAtLevel(currentLevel);

        if(levelUpUnitItem != null)
        {
            unlockPanel.gameObject.SetActive(true);
            newHeroIcon.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById(levelUpUnitItem.Uid);
            newHeroNameLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title." + levelUpUnitItem.Uid, "no text");

            IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent(string.Format("Characters:{0}:Unlocked", IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetRefactorUnitName(levelUpUnitItem.CurrentUnitType)));
        }
        else
        {
            unlockPanel.gameObject.SetActive(false);
        }

        // A throwaway level object at the previous level with zero experience, so the bar starts
        // empty before it fills.
        PlayerLevel playerLevel= new PlayerLevel();
        playerLevel.CurrentLevel = currentLevel - 1;
        playerLevel.CurrentExp = 0;

        experienceLevelPanel.gameObject.SetActive(true);
        experienceLevelPanel.alpha = 1.0f;
        experienceLevelPanelLayoutElement.preferredHeight = 400.0f;

        LayoutElement rewardPanelLayoutElement = rewardPanel.GetComponent<LayoutElement>();
        rewardPanelLayoutElement.preferredHeight = 280.0f;

        rewardPanel.gameObject.SetActive(true);
        rewardPanel.alpha = 1.0f;

        userLevelBarViewController.UpdateView(playerLevel);

        rewardTopLevelLabel.text = (currentLevel - 1).ToString();

        // Kills any earlier sequence tagged with this game object, so a second level-up restarts
        // the timeline instead of running two at once.
        DOTween.Kill(this.gameObject);

        // Timeline: wait 1 s and fill the bar to the previous level's target experience. Wait 1 s,
        // then switch the label to the new level with a scale pop and a sound. Wait 0.5 s, fade
        // out and shrink the experience panel, update the cash panel, count the reward label down
        // and fade the reward panel.
        Sequence sequence = DOTween.Sequence().SetId(this.gameObject);
        sequence.AppendInterval(1.0f);
        sequence.AppendCallback(() =>
        {
            userLevelBarViewController.SetValue(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel.GetTargetExpForLevel((currentLevel - 1)), null);
        });
        sequence.AppendInterval(1.0f);
        sequence.AppendCallback(() =>
        {
            rewardTopLevelLabel.text = (currentLevel).ToString();

            // Scale 5 dropping to 1 with OutBack gives a slight overshoot as the number lands.
            rewardTopLevelLabel.transform.localScale = new Vector3(5, 5, 5);
            rewardTopLevelLabel.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);

            IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("sound.ui.levelup");
        });
        sequence.AppendInterval(0.5f);
        sequence.Append(experienceLevelPanel.DOFade(0.0f, 0.5f));
        sequence.AppendCallback(()=>
        {
            // Because it starts from a callback, the height shrink from 400 to 133 runs alongside
            // the following steps instead of delaying them.
            experienceLevelPanelLayoutElement.DOPreferredSize(new Vector2(experienceLevelPanelLayoutElement.preferredWidth, 133.0f), 0.5f).SetEase(Ease.OutExpo);
        });
        sequence.AppendCallback(() =>
        {
            if (cashPanelViewController != null)
            {
                cashPanelViewController.SetValue(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins].Amount, rewardIcon.transform, 2.0f);
            }
        });
        sequence.Append(DOTween.To(() => RewardAmount, x => RewardAmount = x, 0, 1.0f));
        sequence.Append(rewardPanel.DOFade(0.0f, 0.2f));
        sequence.AppendCallback(()=>
        {
            // With a hero unlocked, the window is left open so the unlock panel stays visible.
            if(levelUpUnitItem == null)
            {
                IWUIWindow levelUpWindow = IWUIManager.Instance.GetShowedWindowByName("LevelUpWindow");

                if(levelUpWindow != null)
                {
                    UILevelUpWindowController controller = levelUpWindow.WindowController as UILevelUpWindowController;
                    controller.CloseLevelUpButtonEvent();
                }
            }
        });
    }
}
