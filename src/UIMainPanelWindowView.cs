/*
 * Drives the main panel view. InitView finds the level bar and cash panel controllers under their
 * linkers and seeds them with the profile's player level and coin balance. UpdateView refreshes
 * those two controllers with the same values, sets the heroes icon to the selected unit's sprite,
 * then recalculates the three notification badges. When the model raises its tab-select event, the
 * matching tab toggle is switched on. OnViewShow slides the panel up from below. InitView must run
 * before UpdateView, because the sub-controllers are only resolved there.
 */
using DG.Tweening;
using UnityEngine;

public class UIMainPanelWindowView : IWUIWindowView
{
    [SerializeField]
    private RectTransform viewAnchor;
    [SerializeField]
    private UITabButtonViewController[] tabButtonViewControllers;
    [SerializeField]
    private IWUISubWindowLinker userLevelBarViewControllerLinker;
    [SerializeField]
    private IWUISubWindowLinker cashPanelViewControllerLinker;
    [SerializeField]
    private UnityEngine.UI.Image heroesIcon;
    [SerializeField]
    private TMPro.TMP_Text heroesNotificationLabel;
    [SerializeField]
    private RectTransform heroesNotificationAnchor;
    [SerializeField]
    private TMPro.TMP_Text itemsNotificationLabel;
    [SerializeField]
    private RectTransform itemsNotificationAnchor;
    [SerializeField]
    private TMPro.TMP_Text missionsNotificationLabel;
    [SerializeField]
    private RectTransform missionsNotificationAnchor;
    /// <summary>
    /// Resolved in InitView from the linker's children, and null until then; UpdateView depends on
    /// both being set.
    /// </summary>
    private UIUserLevelBarViewController userLevelBarViewController;
    private UICashPanelViewController cashPanelViewController;

    /// <summary>
    /// Each badge is shown with its count only when the count is above zero, and hidden otherwise.
    /// </summary>
    public virtual void UpdateNotifications()
    {
        int notifyValue = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitsAmountForPurchase();

        if (notifyValue > 0)
        {
            heroesNotificationAnchor.gameObject.SetActive(true);
            heroesNotificationLabel.text = notifyValue.ToString();
        }
        else
        {
            heroesNotificationAnchor.gameObject.SetActive(false);
        }

        // The items badge adds two sources together, for example 2 consumables plus 1 bonus gives
        // a badge of 3.
        notifyValue = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetConsumableAmountForPurchase();
        int bonusNotifyValue = IWService<BonusService, IBonusStorageManager>.Instance.Manager.GetBonusAmountForPurchase();
        notifyValue += bonusNotifyValue;

        // A positive count is not enough on its own: the badge also stays hidden unless the
        // profile's purchased storage items contain the Uid of the Vegan unit item.
        if (notifyValue > 0 && ProfileService.Current.PurchasedStorageItems.ContainsKey(IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitsItemByType(UnitType.Vegan).Uid))
        {
            itemsNotificationAnchor.gameObject.SetActive(true);
            itemsNotificationLabel.text = notifyValue.ToString();
        }
        else
        {
            itemsNotificationAnchor.gameObject.SetActive(false);
        }

        // The missions badge counts missions ready to be claimed, not active missions.
        notifyValue = IWService<MissionsService, IMissionsManager>.Instance.Manager.GetMissionsForClaim().Count;

        if (notifyValue > 0)
        {
            missionsNotificationAnchor.gameObject.SetActive(true);
            missionsNotificationLabel.text = notifyValue.ToString();
        }
        else
        {
            missionsNotificationAnchor.gameObject.SetActive(false);
        }
    }

    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        UIMainPanelWindowModel mainPanelModel = model as UIMainPanelWindowModel;

        // The level and coin values are read straight from the profile manager, not from the
        // window model.
        userLevelBarViewController.UpdateView(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel);
        cashPanelViewController.UpdateView(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins]);

        UnitStorageItem unitStorageItem = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitsItemByType(ProfileService.Current.SelectedUnit);
        heroesIcon.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById(unitStorageItem.Uid);

        UpdateNotifications();
    }

    public override void OnModelCreated(IWWindowModel model)
    {
        base.OnModelCreated(model);

        UIMainPanelWindowModel mainPanelModel = model as UIMainPanelWindowModel;
        mainPanelModel.OnTabSelectEvent += OnTabSelectEventHandler;
    }

    /// <summary>
    /// An index at or beyond the number of tab buttons is ignored. Setting isOn lets the toggle's
    /// own handling react as if it had been tapped.
    /// </summary>
    protected virtual void OnTabSelectEventHandler(int index)
    {
        if (tabButtonViewControllers.Length > index)
        {
            tabButtonViewControllers[index].Toggle.isOn = true;
        }
    }

    public override void OnViewShow()
    {
        base.OnViewShow();

        // Kills any tween still tagged with this gameObject, so a repeated show does not fight an
        // earlier slide.
        DG.Tweening.DOTween.Kill(gameObject);

        viewAnchor.anchoredPosition = new Vector2(0, -2048f);
        viewAnchor.DOAnchorPos(new Vector2(0f, 0f), 0.5f).SetEase(DG.Tweening.Ease.OutExpo).SetId(gameObject);
	}

    public override void OnViewClose()
    {
        base.OnViewClose();
    }

	public override void InitView(IWWindowModel model)
	{
		base.InitView(model);

        // The sub-panels are separate sub-windows, so their controllers are looked up under the
        // linker objects instead of being serialized directly.
        userLevelBarViewController = userLevelBarViewControllerLinker.GetComponentInChildren<UIUserLevelBarViewController>();
        cashPanelViewController = cashPanelViewControllerLinker.GetComponentInChildren<UICashPanelViewController>();

        userLevelBarViewController.InitView(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel);
        cashPanelViewController.InitView(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentCashes[Currency.Coins]);
	}
}
