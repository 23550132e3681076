/*
 * Runs the in-game field window: it subscribes to gameplay events through the EventDispatcher and
 * forwards each one to the matching optional callback on UIGameFieldWindowModel, which the view
 * assigns. Some events also drive other screens directly: a completed session opens the result
 * window, a unit death opens the revive window after a configured delay, and session start stores
 * the session controller on the model and starts the gameplay music. The taxi button spends one
 * Taxi consumable from the profile or offers the shop when none are left. While the game is paused
 * and this window is topmost, Update runs a resume countdown that unpauses the session when it
 * finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIGameFieldWindowController : IWWindowController
{
    private UnitController unitController;
    public UnitController UnitController
    {
        get { return unitController; }
        set 
        {
            unitController = value;
        }
    }

    /// <summary>
    /// Countdown progress in config-time units, advanced by unscaled frame time times
    /// CountdownMultiplyCoef; it is reset only on a paused frame after a countdown has finished.
    /// </summary>
    private float currentCountDownTime;
    /// <summary>
    /// Last whole number sent to OnCountdownEvent; starting at int.MaxValue makes the first
    /// computed value always count as a new tick.
    /// </summary>
    private int prevCountDownTime = int.MaxValue;

    public override IWWindowModel CreateModel()
    {
        UIGameFieldWindowModel model = new UIGameFieldWindowModel();

        return model;
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);

        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;
    }

    public override void ShowWindow(IWUIWindow window)
    {
        base.ShowWindow(window);

        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent(
            "Screens:GameScene"
        );
    }    

    /// <summary>
    /// Every subscription here has a matching RemoveListener in OnDisable with the same priority,
    /// so a handler added here must also be removed there or it stays registered after the window
    /// is disabled.
    /// </summary>
    protected virtual void OnEnable()
    {
        EventDispatcher.Instance.AddListener<UnitSlowDownStartEvent>(OnUnitSlowDownStartEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitSlowDownProccessEvent>(OnUnitSlowDownProccessEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitSlowDownEndEvent>(OnUnitSlowDownEndEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitUpdateHealthEvent>(OnUnitUpdateHealthEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitDeadEvent>(OnUnitDeadEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitReviveEvent>(OnUnitReviveEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<GetTrophyEvent>(OnGetTrophyEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<GameSessionStartEvent>(OnGameSessionStartEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<GameSessionStopEvent>(OnGameSessionStopEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitCrossStreetEvent>(OnUnitCrossStreetEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<LightingCarStartEvent>(OnLightingCarStartEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<LightingCarReadyEvent>(OnLightingCarReadyEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitBeginRunEvent>(OnUnitBeginRunEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitReadyForRunEvent>(OnUnitReadyForRunEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.AddListener<UnitReciveDamageEvent>(OnUnitReciveDamageEventHandler, ListnerPriority.Normal);
    }
    protected virtual void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<UnitSlowDownStartEvent>(OnUnitSlowDownStartEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitSlowDownProccessEvent>(OnUnitSlowDownProccessEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitSlowDownEndEvent>(OnUnitSlowDownEndEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitUpdateHealthEvent>(OnUnitUpdateHealthEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitDeadEvent>(OnUnitDeadEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitReviveEvent>(OnUnitReviveEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<GetTrophyEvent>(OnGetTrophyEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<GameSessionStartEvent>(OnGameSessionStartEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<GameSessionStopEvent>(OnGameSessionStopEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitCrossStreetEvent>(OnUnitCrossStreetEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<LightingCarStartEvent>(OnLightingCarStartEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<LightingCarReadyEvent>(OnLightingCarReadyEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitBeginRunEvent>(OnUnitBeginRunEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitReadyForRunEvent>(OnUnitReadyForRunEventHandler, ListnerPriority.Normal);
        EventDispatcher.Instance.RemoveListener<UnitReciveDamageEvent>(OnUnitReciveDamageEventHandler, ListnerPriority.Normal);
    }

    public override void CloseWindow(IWUIWindow window)
    {
        base.CloseWindow(window);
    }

    /// <summary>
    /// Like the handlers below, this casts Model and calls the view callback only when one is
    /// assigned, so an event with no callback attached is dropped.
    /// </summary>
    public virtual void OnUnitReciveDamageEventHandler(UnitReciveDamageEvent unitReciveDamageEvent)
    {
        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

        if (model.OnUnitReciveDamageEvent != null)
        {
            model.OnUnitReciveDamageEvent(unitReciveDamageEvent.CurrentUnitController);
        }
    }
    private void OnUnitReadyForRunEventHandler(UnitReadyForRunEvent unitReadyForRunEvent)
    {
        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

        if (model.OnShowUnitBubbleEvent != null)
        {
            model.OnShowUnitBubbleEvent(unitReadyForRunEvent.CurrentUnitController);
        }
    }

    private void OnLightingCarReadyEventHandler(LightingCarReadyEvent lightingCarReadyEvent)
    {
        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

        if (model.OnLightingCarReadyEvent != null)
        {
            model.OnLightingCarReadyEvent(lightingCarReadyEvent.CurrentRoadObjectController);
        }
    }

    private void OnLightingCarStartEventHandler(LightingCarStartEvent lightingCarStartEvent)
    {
        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

        if (model.OnLightingCarStartEvent != null)
        {
            model.OnLightingCarStartEvent(lightingCarStartEvent.CurrentRoadObjectController);
        }
    }

    private void OnUnitCrossStreetEventHandler(UnitCrossStreetEvent unitCrossStreetEvent)
    {
        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

        if (model.OnUnitCrossStreetEvent != null)
        {
            model.OnUnitCrossStreetEvent(unitCrossStreetEvent.CurrentUnitController);
        }
    }

    /// <summary>
    /// Only a session whose state is Completed opens the result window; a stop in any other state
    /// does nothing here.
    /// </summary>
    private void OnGameSessionStopEventHandler(GameSessionStopEvent gameSessionStopEvent)
    {
        if (gameSessionStopEvent.GameSessionController.ActiveSession.CurrentState == GameSessionState.Completed)
        {

            UIResultDefaultWindowController resultWindowController = (UIResultDefaultWindowController)IWUIManager.Instance.ShowWindow("ResultDefaultWindow").WindowController;
            resultWindowController.ShowResult(gameSessionStopEvent.GameSessionController.ActiveSession);
        }
    }

    /// <summary>
    /// The session controller is stored on the model before the callback runs, so the view and
    /// ActivateTaxiButtonEvent can reach it through ActiveGameSessionController.
    /// </summary>
    private void OnGameSessionStartEventHandler(GameSessionStartEvent gameSessionStartEvent)
    {
        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;
        
        model.ActiveGameSessionController = gameSessionStartEvent.GameSessionController;

        if (model.OnGameSessionStartEvent != null)
        {
            model.OnGameSessionStartEvent(gameSessionStartEvent.GameSessionController);
        }

        // Starts the gameplay music with the arguments true, 1f and 0.
        IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("music.gameplay.1", true, 1f, 0);
    }
    private void OnUnitBeginRunEventHandler(UnitBeginRunEvent unitBeginRunEvent)
    {
        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

        if (model.OnUnitBeginRunEvent != null)
        {
            model.OnUnitBeginRunEvent(unitBeginRunEvent.CurrentUnitController);
        }
    }

    private void OnGetTrophyEventHandler(GetTrophyEvent getTrophyEvent)
    {
        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

        if (model.OnGetTrophyEvent != null)
        {
            model.OnGetTrophyEvent(getTrophyEvent.CurrentTrophy);
        }
    }

    /// <summary>
    /// Handled in a coroutine so the callback and revive window wait for the configured delay
    /// instead of appearing at the moment of death.
    /// </summary>
    private void OnUnitDeadEventHandler(UnitDeadEvent unitDeadEvent)
    {
        StartCoroutine(ReviveWindowCoroutine(unitDeadEvent));
    }

    private IEnumerator ReviveWindowCoroutine(UnitDeadEvent unitDeadEvent)
    {
        // WaitForSeconds counts scaled game time, so the delay stretches or stalls with
        // Time.timeScale.
        yield return new WaitForSeconds(IWService<ConfigService, RRConfig>.Instance.Manager.ReviveShowDelay);

        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

        if (model.OnUnitDeadEvent != null)
        {
            model.OnUnitDeadEvent(unitDeadEvent.CurrentUnitController);
        }

        // The view callback runs first, then the revive window is opened on top.
        IWUIWindow reviveWindow = IWUIManager.Instance.ShowWindow("ReviveInGameWindow");
    }

    private void OnUnitReviveEventHandler(UnitReviveEvent unitReviveEvent)
    {
        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

        if (model.OnUnitReviveEvent != null)
        {
            model.OnUnitReviveEvent();
        }
    }

    private void OnUnitUpdateHealthEventHandler(UnitUpdateHealthEvent unitUpdateHealthEvent)
    {
        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;
        
        if (model.OnUnitUpdateHealthEvent != null)
        {
            model.OnUnitUpdateHealthEvent(unitUpdateHealthEvent.CurrentUnitController);
        }
    }

    private void OnUnitSlowDownProccessEventHandler(UnitSlowDownProccessEvent unitSlowDownProccessEvent)
    {
        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

        if (model.OnSlowDownProccessEvent != null)
        {
            model.OnSlowDownProccessEvent(unitSlowDownProccessEvent.CurrentUnitController);
        }
    }

    private void OnUnitSlowDownStartEventHandler(UnitSlowDownStartEvent unitSlowDownStartEvent)
    {
        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

        if (model.OnSlowDownStartEvent != null)
        {
            model.OnSlowDownStartEvent(unitSlowDownStartEvent.CurrentUnitController);
        }
    }

    private void OnUnitSlowDownEndEventHandler(UnitSlowDownEndEvent unitSlowDownEndEvent)
    {
        UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

        if (model.OnSlowDownEndEvent != null)
        {
            model.OnSlowDownEndEvent(unitSlowDownEndEvent.CurrentUnitController);
        }
    }

    /// <summary>
    /// Pauses the running session; Update then starts the resume countdown once this window is
    /// topmost again while the session is still paused and Running.
    /// </summary>
    public void OnPauseButtonEventHandler()
    {
        IWService<GameSessionService, GameSessionController>.Instance.Manager.Pause(true);
    }
    /// <summary>
    /// Spends one Taxi consumable to spawn a taxi on the active street, or shows a popup offering
    /// the item shop when the profile holds none.
    /// </summary>
    public void ActivateTaxiButtonEvent()
    {
        ConsumableStorageItem taxiConsumableStorageItem = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetItemByType(ConsumableItemType.Taxi);
        StorageItemContainer taxiStorageItemContainer = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.GetStorageItemContainer(taxiConsumableStorageItem.Uid);

        // An amount of zero or below counts as none, so nothing is spent and no taxi is generated.
        if (taxiStorageItemContainer.Amount <= 0)
        {
            UIPopupWindowController popupWindowController = (UIPopupWindowController)IWUIManager.Instance.ShowWindow("PopupWindow").WindowController;
            popupWindowController.ShowPopup(
                IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.not.enough.taxi", "no text"),
                IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.not.enough.taxi", "no text"),
                () =>
                {
                    // The confirm action opens the shop on the Items tab; the second, empty action
                    // only lets the popup close.
                    UIShopWindowController.OpenShop(ShopTabType.Items);
                },
                () =>
                {

                }
            );
        }
        else
        {
            // The item is removed before the taxi is generated, so the count is already lowered
            // when OnGetTaxiEvent fires.
            IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.RemoveStorageItem(taxiConsumableStorageItem.Uid, 1);            

            UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;
            if (model.OnGetTaxiEvent != null)
            {
                model.OnGetTaxiEvent();
            }

            // Relies on OnGameSessionStartEventHandler having set ActiveGameSessionController
            // earlier.
            model.ActiveGameSessionController.ActiveStreetController.GenerateTaxi();

            // The region of the current order supplies the level logged with the analytics event.
            Region region = IWService<RegionService, RegionManager>.Instance.Manager.GetStorageItem(
                    IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.RegionUid
                );

            IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent(
                "Game:TaxiActivated", region.RegionLevel
            );
        }
        
    }

    /// <summary>
    /// Runs the resume countdown only while this window is topmost, a session manager exists, the
    /// game is paused and the active session is Running.
    /// </summary>
    protected virtual void Update()
    {
        if (IWUIManager.Instance.GetTopWindow() == Window && 
            IWService<GameSessionService, GameSessionController>.Instance.Manager != null && 
            IWService<GameSessionService, GameSessionController>.Instance.Manager.IsPaused &&
            IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentState == GameSessionState.Running
        )
        {
            // Keeps ticking until progress passes CountdownTime by 0.5; once beyond that, the next
            // qualifying paused frame takes the else branch and resets the counters for another
            // countdown.
            if (currentCountDownTime - 0.5f < IWService<ConfigService, RRConfig>.Instance.Manager.CountdownTime)
            {
                // Unscaled delta time keeps the countdown moving even when Time.timeScale is zero.
                currentCountDownTime += Time.unscaledDeltaTime * IWService<ConfigService, RRConfig>.Instance.Manager.CountdownMultiplyCoef;

                // Seconds left, rounded up by adding 1 before truncation; with CountdownTime 3,
                // progress 0.1 gives (int)3.9 = 3, progress 1.05 gives 2, progress 2.05 gives 1
                // and progress 3.05 gives 0.
                int roundLastTime = (int)(IWService<ConfigService, RRConfig>.Instance.Manager.CountdownTime - currentCountDownTime + 1);
                // Sends each whole number once as it drops; values from progress 3.05 up to 3.5
                // all truncate to 0, so 0 is sent a single time.
                if (roundLastTime < prevCountDownTime)
                {
                    prevCountDownTime = roundLastTime;

                    UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

                    if (model.OnCountdownEvent != null)
                    {
                        model.OnCountdownEvent(roundLastTime, true);
                    }
                }

                // With CountdownTime 3, this unpauses once progress reaches 3.5, after the 0 tick
                // has been shown, and sends (0, false) so the view can hide the countdown.
                if (currentCountDownTime - 0.5f >= IWService<ConfigService, RRConfig>.Instance.Manager.CountdownTime)
                {


                    IWService<GameSessionService, GameSessionController>.Instance.Manager.Pause(false);

                    UIGameFieldWindowModel model = (UIGameFieldWindowModel)Model;

                    if (model.OnCountdownEvent != null)
                    {
                        model.OnCountdownEvent(0, false);
                    }
                }
            }
            else
            {
                // Clears progress and sets the previous tick back to int.MaxValue so the next
                // pause counts down from the start.
                currentCountDownTime = 0;
                prevCountDownTime = int.MaxValue;
            }
        }
    }
}
