/*
 * Drives the in-run HUD. OnModelCreated subscribes to the window model's gameplay events, and each
 * handler updates labels, bars, bubbles or warning animations. InitView finds the sub-window
 * controllers and hides the transient pieces. OnViewShow resets the same state every time the
 * window opens and slides the top and bottom containers in from off-screen; the run goal appears
 * once the top container arrives. OnViewClose slides them out again. Several handlers read the
 * current order through the model's active game session, so that session must exist whenever those
 * events fire.
 */
using UnityEngine;

using TMPro;
using DG.Tweening;

public class UIGameFieldWindowView : IWUIWindowView {

    [SerializeField]
    private RectTransform pauseButtonView;

    [SerializeField]
    private UIOuchViewController ouchViewController;

    [SerializeField]
    private UICountdownMessageViewController countdownViewController;

    [SerializeField]
    private TMP_Text coinsLabel;

    [SerializeField]
    private IWUISubWindowLinker orderProgressLinker;

    /// <summary>
    /// Stays null until InitView finds it under orderProgressLinker; the street and session-start
    /// handlers depend on it.
    /// </summary>
    private UIOrderProgressViewController orderProgressViewController;

    [SerializeField]
    private Canvas currentCanvas;

    [SerializeField]
    private UIEnergyBarViewController energyProgressBar;

    [SerializeField]
    private CanvasGroup energyProgressBarGroup;

    [SerializeField]
    private UISlicedProgressBar healthProgressBar;

    [SerializeField]
    private CanvasGroup healthProgressBarGroup;

    [SerializeField]
    private ParticleSystem heartsParticle;

    [SerializeField]
    private DamageScreenController damageScreenController;

    [SerializeField]
    private Transform lightingCarWarningAnchor;

    [SerializeField]
    private RectTransform topContainer;

    [SerializeField]
    private RectTransform bottomContainer;

    [SerializeField]
    private Animator warningBackAnimator;

    [SerializeField]
    private Animator warningScreamingAnimator;

    [SerializeField]
    private Animator warningGlowAnimator;

    [SerializeField]
    private Transform coinIconTransform;

    [SerializeField]
    private CanvasGroup bonusTaxiViewAnchor;

    [SerializeField]
    private TMP_Text bonusTaxiAmountLabel;

    [SerializeField]
    private IWUISubWindowLinker rewardMessageLinker;

    /// <summary>
    /// Found under rewardMessageLinker in InitView and used only for the streets-left messages.
    /// </summary>
    private UIRewardMessageSubWindowController rewardMessageViewController;

    [SerializeField]
    private Transform fireworkPrefab;

    [SerializeField]
    private UIBubbleOrderCompleteViewController bubbleOrderCompleteViewController;

    [SerializeField]
    private UIBubbleUnitMassageViewController bubbleUnitMassageViewController;

    [SerializeField]
    private UIRunGoalViewController runGoalViewController;

    public UIGameFieldWindowView() {
    }

    public override void UpdateView(IWWindowModel model){
        base.UpdateView(model);
    }

    public override void InitView(IWWindowModel model){
        base.InitView(model);

        // Both controllers are found by a component search under their linkers, so InitView has to
        // run before any event that updates order progress or reward messages.
        rewardMessageViewController = rewardMessageLinker.GetComponentInChildren<UIRewardMessageSubWindowController> ();
        orderProgressViewController = orderProgressLinker.GetComponentInChildren<UIOrderProgressViewController> ();
        energyProgressBarGroup.gameObject.SetActive (false);
        lightingCarWarningAnchor.gameObject.SetActive (false);
        bonusTaxiViewAnchor.gameObject.SetActive (false);
        // The bubbles start with empty data so they are in a known state before any event shows
        // them.
        bubbleOrderCompleteViewController.InitView (new BubbleData ());
        bubbleUnitMassageViewController.InitView (new BubbleData ());
        // The health bar starts full. The second argument is 0 here, while health updates pass 1.
        healthProgressBar.SetProgress (1f, 0f);
        countdownViewController.gameObject.SetActive (false);
        ouchViewController.gameObject.SetActive (false);
        // The goal view starts with no data; its order arrives only through ShowGoal at the end of
        // OnViewShow.
        runGoalViewController.InitView (null);
    }

    public override void OnModelCreated(IWWindowModel model){
        base.OnModelCreated(model);

        // Requires the model to be a UIGameFieldWindowModel. The handlers are added each time a
        // model is created.
        UIGameFieldWindowModel entity = model as UIGameFieldWindowModel;
        entity.OnSlowDownProccessEvent += OnSlowDownProccessHandler;
        entity.OnSlowDownEndEvent += OnSlowDownEndHandler;
        entity.OnSlowDownStartEvent += OnSlowDownStartEventHandler;
        entity.OnUnitUpdateHealthEvent += OnUnitUpdateHealthEventHandler;
        entity.OnUnitDeadEvent += OnUnitDeadEventHandler;
        entity.OnUnitBeginRunEvent += OnUnitBeginRunEventHandler;
        entity.OnGetTrophyEvent += OnGetTrophyEventHandler;
        entity.OnGameSessionStartEvent += OnGameSessionStartEventHandler;
        entity.OnUnitCrossStreetEvent += OnUnitCrossStreetEventHandler;
        entity.OnUnitReviveEvent += OnUnitReviveEventHandler;
        entity.OnLightingCarStartEvent += OnLightingCarStartEventHandler;
        entity.OnLightingCarReadyEvent += OnLightingCarReadyEventHandler;
        entity.OnGetTaxiEvent += OnGetTaxiEventHandler;
        entity.OnShowUnitBubbleEvent += OnShowUnitBubbleEventHandler;
        entity.OnCountdownEvent += OnCountdownEventHandler;
        entity.OnUnitReciveDamageEvent += OnUnitReciveDamageEventHandler;
    }

    protected virtual void OnUnitReciveDamageEventHandler (UnitController unitController) {
        // The "Ouch!" text is placed at the head only when the unit has bones; the hearts
        // particles and the damage screen play either way.
        if (unitController.UnitBones != null) {
            ouchViewController.ShowMessage ("Ouch!", unitController.UnitBones.HeadRunAnchor.position);
        }
        heartsParticle.Play ();
        damageScreenController.Damage ();
    }

    /// <summary>
    /// When state is true the countdown is shown or updated, and when it is false it is hidden. The
    /// sound plays only as the view goes from hidden to shown, so it is heard once per countdown
    /// and not on every tick. Times above zero appear as numbers (3, 2, 1); zero or less shows the
    /// localised "message.countdown.run" text.
    /// </summary>
    protected virtual void OnCountdownEventHandler (int time, bool state) {
        if (state) {
            if (!countdownViewController.gameObject.activeSelf) {
                countdownViewController.gameObject.SetActive (true);
                IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound ("sound.time.countdown", false, 0f, 0f);
            }
            if (time > 0) {
                countdownViewController.UpdateView (time.ToString ());
            } else {
                countdownViewController.UpdateView (IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid ("message.countdown.run", "no text"));
            }
        } else {
            countdownViewController.gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// The taxi offer disappears at once when the taxi is taken, with no fade.
    /// </summary>
    void OnGetTaxiEventHandler () {
        bonusTaxiViewAnchor.gameObject.SetActive (false);
    }

    /// <summary>
    /// A finished order (current streets equal to target) gets the unit's end message; any other
    /// order gets a start message built from the unit type and the order. For example, 0 of 5
    /// streets shows the start message.
    /// </summary>
    void OnShowUnitBubbleEventHandler (UnitController unitController) {
        UIGameFieldWindowModel entity = Model as UIGameFieldWindowModel;
        Order currentOrder = entity.ActiveGameSessionController.ActiveSession.CurrentOrder;
        if (currentOrder.CurrentStreetsAmount == currentOrder.TargetStreetsAmount) {
            BubbleData endBubbleData = new BubbleData () { Message = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetEndMessageForUnit (unitController.CurrentUnitType) };
            bubbleUnitMassageViewController.ShowBubble (endBubbleData, unitController.UnitBones.HeadFrontAnchor, false);
        } else {
            BubbleData startBubbleData = new BubbleData () { Message = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetStartMessageForUnit (unitController.CurrentUnitType, currentOrder) };
            bubbleUnitMassageViewController.ShowBubble (startBubbleData, unitController.UnitBones.HeadFrontAnchor, false);
        }
    }

    /// <summary>
    /// Only the canvas x of the car is used; the warning keeps its own y and z, so it lines up
    /// horizontally with the incoming car.
    /// </summary>
    void OnLightingCarReadyEventHandler (RoadObjectController roadObjectController) {
        Vector2 canvasPosition = IWRectTransformExtension.WorldToCanvasPosition (currentCanvas.GetComponent<RectTransform> (), Camera.main, roadObjectController.CachedTransform.position);
        lightingCarWarningAnchor.gameObject.SetActive (true);
        lightingCarWarningAnchor.localPosition = new Vector3 (canvasPosition.x, lightingCarWarningAnchor.localPosition.y, lightingCarWarningAnchor.localPosition.z);
        warningBackAnimator.SetTrigger ("Show");
        warningGlowAnimator.SetTrigger ("Show");
        warningScreamingAnimator.SetTrigger ("Show");
    }

    void OnLightingCarStartEventHandler (RoadObjectController roadObjectController) {
        // Kills the hide timer left by an earlier start, which carries the same id, so an old
        // timer cannot hide this warning early. After the Scream triggers, the warning hides
        // itself 1.2 s later.
        DOTween.Kill (lightingCarWarningAnchor);
        warningBackAnimator.SetTrigger ("Scream");
        warningGlowAnimator.SetTrigger ("Scream");
        warningScreamingAnimator.SetTrigger ("Scream");
        DOTween.Sequence ().InsertCallback (1.2f, () => {
            lightingCarWarningAnchor.gameObject.SetActive (false);
        }).SetId (lightingCarWarningAnchor);
    }

    /// <summary>
    /// Revive brings the health bar and the top container back to y 0, the same targets used when a
    /// run begins.
    /// </summary>
    void OnUnitReviveEventHandler () {
        RectTransform healthRectTransform = healthProgressBarGroup.GetComponent<RectTransform> ();
        healthRectTransform.DOAnchorPos (new Vector2 (healthRectTransform.anchoredPosition.x, 0f), 0.5f);
        topContainer.DOAnchorPos (new Vector2 (topContainer.anchoredPosition.x, 0f), 0.5f);
    }

    void OnUnitCrossStreetEventHandler (UnitController unitController) {
        UIGameFieldWindowModel entity = Model as UIGameFieldWindowModel;
        Order currentOrder = entity.ActiveGameSessionController.ActiveSession.CurrentOrder;
        // The order progress view is refreshed on each crossing. A visible taxi offer fades out
        // over 0.2 s and is then deactivated.
        orderProgressViewController.UpdateView (currentOrder);
        if (bonusTaxiViewAnchor.gameObject.activeSelf) {
            bonusTaxiViewAnchor.DOFade (0f, 0.2f).OnComplete (() => {
                bonusTaxiViewAnchor.gameObject.SetActive (false);
            });
        }
        // Once the FirstRun tutorial is done, a message appears when 1, 2 or 3 streets remain. For
        // example, a target of 10 with 8 crossed matches streetsLeft 2 and shows
        // "label.pizza.delivering.street.2" in upper case. At most one iteration can match.
        if (IWService<TutorialService, TutorialManager>.Instance.Manager.IsTutorialComplete ("FirstRun")) {
            for (int streetsLeft = 1; streetsLeft <= 3; streetsLeft++) {
                if (currentOrder.CurrentStreetsAmount == currentOrder.TargetStreetsAmount - streetsLeft) {
                    rewardMessageViewController.ShowMessage (IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid (string.Format ("label.pizza.delivering.street.{0}", streetsLeft), "no text").ToUpper (), RewardMessageType.Default);
                }
            }
        }
    }

    void OnGameSessionStartEventHandler (GameSessionController gameSessionController) {
        // A new session resets the order progress to the session's current order and shows the
        // session's coin count.
        orderProgressViewController.InitView (gameSessionController.ActiveSession.CurrentOrder);
        coinsLabel.text = gameSessionController.ActiveSession.Coins.ToString ();
    }

    void OnGetTrophyEventHandler (Trophy trophy) {
        UIGameFieldWindowModel entity = Model as UIGameFieldWindowModel;
        coinsLabel.text = entity.ActiveGameSessionController.ActiveSession.Coins.ToString ();
        // Killing the tween and resetting to scale one first makes overlapping trophies restart
        // the punch from normal size instead of stacking on a half-finished punch.
        coinIconTransform.DOKill ();
        coinIconTransform.localScale = Vector3.one;
        coinIconTransform.DOPunchScale (new Vector3 (0.8f, 0.8f, 0f), 0.2f, 10, 1f).SetId (coinIconTransform);
    }

    void OnUnitBeginRunEventHandler (UnitController unitController) {
        UIGameFieldWindowModel entity = Model as UIGameFieldWindowModel;
        RectTransform healthRectTransform = healthProgressBarGroup.GetComponent<RectTransform> ();
        healthRectTransform.DOAnchorPos (new Vector2 (healthRectTransform.anchoredPosition.x, 0f), 0.5f);
        // Looks up the taxi consumable and the profile's stock of it to decide whether to offer a
        // taxi.
        ConsumableStorageItem taxiItem = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetItemByType (ConsumableItemType.Taxi);
        StorageItemContainer taxiContainer = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.GetStorageItemContainer (taxiItem.Uid);
        // The offer appears only when the profile holds at least one taxi and the order has no
        // streets crossed yet. It fades in from alpha 0 over 0.2 s.
        if (taxiContainer.Amount > 0 && entity.ActiveGameSessionController.ActiveSession.CurrentOrder.CurrentStreetsAmount <= 0) {
            bonusTaxiAmountLabel.text = taxiContainer.Amount.ToString ();
            bonusTaxiViewAnchor.gameObject.SetActive (true);
            bonusTaxiViewAnchor.alpha = 0f;
            bonusTaxiViewAnchor.DOFade (1f, 0.2f);
        }
        // Both bubbles are hidden as the run begins, and the top container slides back to y 0.
        bubbleOrderCompleteViewController.HideBubble ();
        bubbleUnitMassageViewController.HideBubble ();
        topContainer.DOAnchorPos (new Vector2 (topContainer.anchoredPosition.x, 0f), 0.5f);
    }

    void OnUnitDeadEventHandler (UnitController unitController) {
        RectTransform healthRectTransform = healthProgressBarGroup.GetComponent<RectTransform> ();
        // Moves the health bar to -500, the same hidden position OnViewShow sets. Any lightning
        // warning is also dropped.
        healthRectTransform.DOAnchorPos (new Vector2 (healthRectTransform.anchoredPosition.x, -500f), 0.5f);
        lightingCarWarningAnchor.gameObject.SetActive (false);
    }

    void OnUnitUpdateHealthEventHandler (UnitController unitController) {
        // The float casts make the division fractional; for example, 30 health of 100 gives 0.3.
        float progress = (float)unitController.CurrentUnit.Health / (float)unitController.CurrentUnit.MaxHealth;
        healthProgressBar.SetProgress (progress, 1f);
    }

    void OnSlowDownStartEventHandler (UnitController unitController) {
        // Start runs the same code as each progress tick, so the bar is shown and placed from the
        // first event.
        OnSlowDownProccessHandler (unitController);
    }

    void OnSlowDownProccessHandler (UnitController unitController) {
        energyProgressBarGroup.gameObject.SetActive (true);
        // The bar follows a point 0.7 world units above the running head, converted to the
        // canvas's local space.
        Vector2 canvasPosition = IWRectTransformExtension.WorldToCanvasPosition (currentCanvas.GetComponent<RectTransform> (), Camera.main, unitController.UnitBones.HeadRunAnchor.position + Vector3.up * 0.7f);
        // Maps energy from the range [1, MaxEnergy] onto [0, 1] and clamps the result. With energy
        // 3 and max 5, (3-1)/(5-1) gives 0.5; energy at or below 1 gives 0.
        float progress = Mathf.Clamp01 ((unitController.CurrentUnit.Energy - 1f) / (unitController.CurrentUnit.MaxEnergy - 1f));
        energyProgressBar.UpdateView (progress);
        energyProgressBarGroup.transform.localPosition = canvasPosition;
    }

    void OnSlowDownEndHandler (UnitController unitController) {
        energyProgressBarGroup.gameObject.SetActive (false);
    }

    public override void OnViewClose(){
        base.OnViewClose();

        // On close the top container slides up by 400 and the bottom container slides down by 400,
        // both over 0.5 s.
        topContainer.DOAnchorPos (new Vector2 (topContainer.anchoredPosition.x, 400f), 0.5f);
        bottomContainer.DOAnchorPos (new Vector2 (bottomContainer.anchoredPosition.x, -400f), 0.5f);
    }

    public override void OnViewShow(){
        base.OnViewShow();

        // Every opening of the window starts from zeroed coins and hidden transient pieces,
        // whatever the last run left behind.
        coinsLabel.text = "0";
        energyProgressBarGroup.gameObject.SetActive (false);
        lightingCarWarningAnchor.gameObject.SetActive (false);
        bonusTaxiViewAnchor.gameObject.SetActive (false);
        bubbleOrderCompleteViewController.InitView (new BubbleData ());
        bubbleUnitMassageViewController.InitView (new BubbleData ());
        RectTransform healthRectTransform = healthProgressBarGroup.GetComponent<RectTransform> ();
        // The health bar waits below the screen until a run begins.
        healthRectTransform.anchoredPosition = new Vector2 (healthRectTransform.anchoredPosition.x, -500f);
        healthProgressBar.SetProgress (1f, 0f);
        countdownViewController.gameObject.SetActive (false);
        ouchViewController.gameObject.SetActive (false);
        // Both containers jump 2048 off-screen first. The bottom target is read after that jump,
        // which keeps its x.
        topContainer.anchoredPosition = new Vector2 (topContainer.anchoredPosition.x, 2048f);
        bottomContainer.anchoredPosition = new Vector2 (bottomContainer.anchoredPosition.x, -2048f);
        bottomContainer.DOAnchorPos (new Vector2 (bottomContainer.anchoredPosition.x, 0f), 0.5f);
        // The pause button is shown only after the FirstRun tutorial is complete.
        if (IWService<TutorialService, TutorialManager>.Instance.Manager.IsTutorialComplete ("FirstRun")) {
            pauseButtonView.gameObject.SetActive (true);
        } else {
            pauseButtonView.gameObject.SetActive (false);
        }
        // The goal appears only after the top container has arrived. It reads the order from
        // GameSessionService directly, not from the model.
        topContainer.DOAnchorPos (new Vector2 (topContainer.anchoredPosition.x, 0f), 0.5f).OnComplete (() => {
            runGoalViewController.ShowGoal (IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder, orderProgressViewController);
        });
    }
}
