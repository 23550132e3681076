/*
 * Drives the result screen. When shown and closed, it fades two canvas groups in or out. It then
 * plays the outcome as a chain of stages. OnShowResultEventHandler parks the panels and starts the
 * order status. When the order status completes, the missions panel slides in and updates. When
 * the missions status completes, the buttons are chosen and the controls panel slides up. InitView
 * must run before UpdateView, because InitView resolves the cash and level sub-controllers that
 * UpdateView refreshes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIResultDefaultWindowView : IWUIWindowView
{
    [SerializeField] CanvasGroup topFadeCanvasGroup;
    [SerializeField] CanvasGroup fade;
    [SerializeField] IWUISubWindowLinker cashPanelViewControllerLinker;
    [SerializeField] IWUISubWindowLinker userLevelBarViewControllerLinker;

    [SerializeField] UIOrderStatusViewController orderStatusViewController;
    [SerializeField] UIMissionsStatusViewController missionsStatusViewController;
    [SerializeField] RectTransform controlsViewPanel;

    [SerializeField] RectTransform retryButtonAnchor;
    [SerializeField] RectTransform okButtonAnchor;
    [SerializeField] RectTransform cancelOrderButtonAnchor;

    /// <summary>
    /// Found under the linker objects in InitView. Until then it is null, so UpdateView before
    /// InitView would throw.
    /// </summary>
    UICashPanelViewController cashPanelViewController;
    UIUserLevelBarViewController userLevelBarViewController;

    public override void OnViewShow()
    {
        base.OnViewShow();

        // Each fade tween uses its own canvas group as the DOTween id. Killing by that id stops a
        // close fade still running, so the two tweens do not fight over alpha. The alpha is reset
        // to 0 so the fade-in always starts from invisible.
        DOTween.Kill(topFadeCanvasGroup);
        topFadeCanvasGroup.alpha = 0f;
        topFadeCanvasGroup.DOFade(1f, 0.5f).SetId(topFadeCanvasGroup);

        DOTween.Kill(fade);
        fade.alpha = 0f;
        fade.DOFade(1f, 0.5f).SetId(fade);
    }

    public override void OnViewClose()
    {
        base.OnViewClose();

        // There is no alpha reset here, so the fade-out starts from whatever alpha the open fade
        // had reached.
        DOTween.Kill(topFadeCanvasGroup);
        topFadeCanvasGroup.DOFade(0f, 0.5f).SetId(topFadeCanvasGroup);

        DOTween.Kill(fade);
        fade.DOFade(0f, 0.5f).SetId(fade);
    }

    public override void InitView(IWWindowModel model)
    {
        base.InitView(model);

        UIResultDefaultWindowModel resultDefaultWindowModel = model as UIResultDefaultWindowModel;

        cashPanelViewController = cashPanelViewControllerLinker.GetComponentInChildren<UICashPanelViewController>();
        userLevelBarViewController = userLevelBarViewControllerLinker.GetComponentInChildren<UIUserLevelBarViewController>();

        // These handlers link the stages: order status done, then missions; missions done, then
        // controls.
        orderStatusViewController.OnComplete += OnOrderStatusCompleteEventHandler;
        missionsStatusViewController.OnComplete += OnMissionsStatusCompleteEventHandler;
    }

    protected virtual void OnMissionsStatusCompleteEventHandler()
    {
        UIResultDefaultWindowModel resultDefaultWindowModel = Model as UIResultDefaultWindowModel;

        // A delivered order shows only OK and removes the configured ad-reward shop item uid from
        // the profile history. Any other outcome offers retry and cancel-order instead.
        if (resultDefaultWindowModel.CurrentGameSession.CurrentOrder.IsDelivered == true)
        {
            retryButtonAnchor.gameObject.SetActive(false);
            okButtonAnchor.gameObject.SetActive(true);
            cancelOrderButtonAnchor.gameObject.SetActive(false);

            ProfileService.Current.RemoveFromHistory(IWService<ConfigService, RRConfig>.Instance.Manager.SpecAdRewardShopItemUid);
        }
        else
        {
            retryButtonAnchor.gameObject.SetActive(true);
            okButtonAnchor.gameObject.SetActive(false);
            cancelOrderButtonAnchor.gameObject.SetActive(true);
        }

        var sequence = DOTween.Sequence();

        // Slides the controls panel from its parked y of -2048 up to the anchor origin over 0.5 s.
        sequence.Append(controlsViewPanel.DOAnchorPos(new Vector2(0f, 0f), 0.5f));
    }

    protected virtual void OnOrderStatusCompleteEventHandler()
    {
        var sequence = DOTween.Sequence();

        // Moves the missions panel from -2048 to -680. Only after it lands does the callback
        // update the missions, whose completion later fires OnMissionsStatusCompleteEventHandler.
        sequence.Append(missionsStatusViewController.CachedRectTransform.DOAnchorPos(new Vector2(0f, -680f), 0.5f).SetEase(Ease.OutCubic)).AppendCallback(() =>
        {
            missionsStatusViewController.UpdateView(IWService<MissionsService, IMissionsManager>.Instance.Manager.ActiveMissions);
        });
    }

    public override void OnModelCreated(IWWindowModel model)
    {
        base.OnModelCreated(model);

        UIResultDefaultWindowModel resultDefaultWindowModel = model as UIResultDefaultWindowModel;

        // The revive controller raises this event after it has copied the game session into the
        // model, so the handler can read CurrentGameSession.
        resultDefaultWindowModel.OnShowResultEvent += OnShowResultEventHandler;
    }

    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        UIResultDefaultWindowModel resultDefaultWindowModel = model as UIResultDefaultWindowModel;

        // Coins are read from the profile's CurrentCashes entry keyed by Currency.Coins.
        cashPanelViewController.UpdateView(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins]);
        userLevelBarViewController.UpdateView(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel);
    }

    public virtual void OnShowResultEventHandler()
    {
        UIResultDefaultWindowModel resultDefaultWindowModel = Model as UIResultDefaultWindowModel;

        // Resets the layout on every showing: the order panel sits at y 340, and the missions and
        // controls panels are parked at -2048. The UpdateView call at the end starts the first
        // stage of the chain.
        orderStatusViewController.CachedRectTransform.anchoredPosition = new Vector2(0f, 340f);
        orderStatusViewController.InitView(resultDefaultWindowModel.CurrentGameSession.CurrentOrder);

        missionsStatusViewController.CachedRectTransform.anchoredPosition = new Vector2(0f, -2048f);
        missionsStatusViewController.InitView(IWService<MissionsService, IMissionsManager>.Instance.Manager.ActiveMissions);

        controlsViewPanel.anchoredPosition = new Vector2(0f, -2048f);

        orderStatusViewController.UpdateView(resultDefaultWindowModel.CurrentGameSession.CurrentOrder);
    }
}
