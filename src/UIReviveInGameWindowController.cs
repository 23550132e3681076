/*
 * Runs the in-game revive prompt. ShowWindow resets the timer, reads its length from config,
 * stores the session controller in the model, fires the dead-dialog callback and logs a
 * knocked-out event with the region level. Update advances the timer only while this window is on
 * top, unpaused and not revived, and reports progress as a fraction. At the end it stops the
 * session and opens the result window. A revive is paid either in medkits, at 2n+1 for the nth
 * extra revive, or with a rewarded video. Success closes the window, and CloseWindow then raises
 * UnitReviveEvent.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIReviveInGameWindowController : IWWindowController
{
    float currentTime;
    /// <summary>
    /// The initial 5 s is overwritten from config on every ShowWindow.
    /// </summary>
    float targetTime = 5f;

    bool isRevived;
    /// <summary>
    /// True while a rewarded video is requested. The reward or cancel handler clears it.
    /// </summary>
    bool isPaused;

    public override IWWindowModel CreateModel()
    {
        UIReviveInGameWindowModel model = new UIReviveInGameWindowModel();
        return model;
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow(window);
        
        currentTime = 0f;
        targetTime = IWService<ConfigService, RRConfig>.Instance.Manager.ReviveTime;
        isRevived = false;

        UIReviveInGameWindowModel reviveInGameWindowModel = Model as UIReviveInGameWindowModel;
        reviveInGameWindowModel.CurrentGameSessionController = IWService<GameSessionService, GameSessionController>.Instance.Manager;

        if (reviveInGameWindowModel.OnShowDeadDialogEvent != null)
        {
            reviveInGameWindowModel.OnShowDeadDialogEvent();
        }

        #region RTD Analytics

        // The current order's region uid is looked up so the analytics event can carry that
        // region's level.
        string currentRegionId = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.RegionUid;
        Region currentRegion = IWService<RegionService, RegionManager>.Instance.Manager.GetStorageItem(currentRegionId);

        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Game:KnockedOut", currentRegion.RegionLevel);

        #endregion
    }

    public override void CloseWindow(IWUIWindow window)
    {
        base.CloseWindow(window);

        // UnitReviveEvent is raised only after the base close has run, not at the moment of the
        // button press.
        if (isRevived == true)
        {
            EventDispatcher.Instance.Raise(new UnitReviveEvent());
        }
    }

	protected virtual void Update()
    {
        // Comparing against the top window pauses the timer while another window, such as the
        // not-enough-medkits popup, covers this one.
        if(currentTime < targetTime && IWUIManager.Instance.GetTopWindow() == Window
            && isPaused == false && isRevived == false)
        {
            currentTime += Time.deltaTime;

            UIReviveInGameWindowModel reviveInGameWindowModel = Model as UIReviveInGameWindowModel;

            if(reviveInGameWindowModel.OnReviveProgressUpdateEvent != null)
            {
                // Example: a target of 5 s at 2.5 s reports 0.5. The final frame can report
                // slightly over 1, for example 5.01 / 5 = 1.002.
                reviveInGameWindowModel.OnReviveProgressUpdateEvent(currentTime / targetTime);
            }

            if(currentTime >= targetTime)
            {
                OnReviveTimerEnd();
            }
        }
	}

    protected virtual void OnReviveTimerEnd()
    {
        // The guard matters because the home button also reaches this method.
        if (isRevived == false)
        {
            CloseCurrentWindow(0.5f);

            GameSessionController gameSessionController = IWService<GameSessionService, GameSessionController>.Instance.Manager;
            gameSessionController.StopSession();

            UIResultDefaultWindowController uiResultDefaultWindowController = IWUIManager.Instance.ShowWindow("ResultDefaultWindow").WindowController as UIResultDefaultWindowController;
            uiResultDefaultWindowController.ShowResult(gameSessionController.ActiveSession);

            #region RTD Analytics

            IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Game:Revive:Cancelled");

            #endregion
        }
    }

    public virtual void OnReviveButtonEvent()
    {
        ConsumableStorageItem medkit = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetItemByType(ConsumableItemType.Medkit);
        StorageItemContainer medkitContainer = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.GetStorageItemContainer(medkit.Uid);

        GameSessionController gameSessionController = IWService<GameSessionService, GameSessionController>.Instance.Manager;

        // The cost grows with each revive in the session: 0 revives cost 1, 1 costs 3, 2 costs 5.
        // RevivesAmount is raised only after a successful payment.
        int reviveCost = gameSessionController.ActiveSession.RevivesAmount * 2 + 1;
        if (medkitContainer.Amount < reviveCost)
        {
            // The first callback opens the shop on its items tab and the second does nothing.
            // While the popup is on top, Update holds the timer.
            UIPopupWindowController uiPopupWindow = IWUIManager.Instance.ShowWindow("PopupWindow").WindowController as UIPopupWindowController;

            uiPopupWindow.ShowPopup(IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.not.enough.medkits", "no text"),
                IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.not.enough.medkits", "no text"),
                () =>
                {
                    UIShopWindowController.OpenShop(ShopTabType.Items);
                },
                () =>
                {
                    // close popup
                }
            );
        }
        else
        {
            gameSessionController.ActiveSession.RevivesAmount++;
            IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.RemoveStorageItem(medkit.Uid, reviveCost);

            OnReviveSuccess();

            #region RTD Analytics

            IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Game:Revive:UsingMedkit", reviveCost);

            #endregion
        }
    }

    public virtual void OnFreeReviveButtonEvent()
    {
        AdReward reviveReward = new AdReward();
        reviveReward.RewardUid = "revive";

        // Pausing before the request stops the timer while the video runs. The outcome arrives
        // through the OnGetReward or OnCancelReward handlers subscribed in OnEnable.
        isPaused = true;

        bool isShowRequiested = IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.ShowRewardedVideo(reviveReward, _ =>
        {
        });
    }

    public virtual void OnReviveSuccess()
    {
        isRevived = true;
        isPaused = false;

        CloseCurrentWindow(0.5f);
    }

    public virtual void OnHomeButtonEvent()
    {
        // Leaving through the home button ends the prompt exactly as a timeout does.
        OnReviveTimerEnd();
    }

    protected virtual void OnEnable()
    {
        // Subscribed only while enabled, and removed in OnDisable.
        IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.OnGetReward += OnGetRewardEventHandler;
        IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.OnCancelReward += OnCancelRewardEventHandler;
    }

    protected virtual void OnDisable()
    {
        IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.OnGetReward -= OnGetRewardEventHandler;
        IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.OnCancelReward -= OnCancelRewardEventHandler;
    }

    protected virtual void OnGetRewardEventHandler(IAdRewardAdapter adRewardAdapter)
    {
        OnReviveSuccess();

        #region RTD Analyitcs

        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Video:AdWatched_Revive");
        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Game:Revive:UsingVideoAd");

        #endregion
    }

    protected virtual void OnCancelRewardEventHandler(IAdRewardAdapter adRewardAdapter)
    {
        // A cancelled video only unpauses, so the countdown resumes from where it stopped.
        isPaused = false;
    }
}
