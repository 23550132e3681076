/*
 * Draws the loading window. The whole view fades in and out with the window, and a unit item for
 * the profile's selected unit plays its running animation. When the animation flag is true, the
 * model's show and close events slide that unit in from the left and out to the right; with false,
 * the unit stays where it is.
 */
using UnityEngine;
using DG.Tweening;

public class UILoadingWindowView : IWUIWindowView
{
    [SerializeField]
    private CanvasGroup viewAnchor;

    [SerializeField]
    private RectTransform unitAnchor;

    private UIUnitItemViewController unitItemViewController;

    public override void InitView(IWWindowModel model)
    {
        base.InitView(model);

        // Looked up once here; UpdateView relies on a unit item view existing under the anchor.
        unitItemViewController = unitAnchor.GetComponentInChildren<UIUnitItemViewController>();
    }

    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        UILoadingWindowModel viewModel =  model as UILoadingWindowModel;

        unitItemViewController.InitView(IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitsItemByType(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit));

        Animator unitAnimator = unitItemViewController.GetComponentInChildren<Animator>();

        if(unitAnimator != null)
        {
            // Set only when the unit's hierarchy has an Animator, so a unit without one is shown
            // still.
            unitAnimator.SetBool("Running", true);
        }
    }

    public override void OnModelCreated(IWWindowModel model)
    {
        base.OnModelCreated(model);

        UILoadingWindowModel viewModel = model as UILoadingWindowModel;
        viewModel.OnShowLoadingEvent += OnShowLoadingEventHandler;
        viewModel.OnCloseLoadingEvent += OnCloseLoadingEventHandler;
    }

    protected virtual void OnShowLoadingEventHandler(bool isShowAnimation)
    {
        if(isShowAnimation)
        {
            // Placed 1536 units off to the left and eased to its zero anchored position; the close
            // handler moves it the same distance to the right.
            unitAnchor.anchoredPosition = new Vector2(-1536.0f, 0.0f);
            unitAnchor.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.OutExpo);
        }
    }

    protected virtual void OnCloseLoadingEventHandler(bool isShowAnimation)
    {
        if (isShowAnimation)
        {
            unitAnchor.DOAnchorPos(new Vector2(1536.0f, 0.0f), 0.5f).SetEase(Ease.OutBack);
        }
    }

    public override void OnViewShow()
    {
        base.OnViewShow();

        viewAnchor.DOFade(1.0f, 0.5f);
    }

    public override void OnViewClose()
    {
        base.OnViewClose();

        viewAnchor.DOFade(0.0f, 0.5f);
    }
}
