/*
 * Renders the order alert window. InitView fills the delivery-item container with every order
 * item. OnModelCreated subscribes to the model's show-info callback. That handler picks the unit
 * that can deliver the order's item type, wires the hire button to buy it, shows the unit with a
 * speech bubble, and highlights the matching delivery item. After a purchase, the unit-purchased
 * callback hands control back to the controller. Opening and closing animate scale, backdrop alpha
 * and canvas alpha over 0.2 s.
 */
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;

public class UIOrderAlertWindowView : IWUIWindowView
{
    [SerializeField]
    private RectTransform viewAnchor;
    [SerializeField]
    private CanvasGroup viewAnchorCanvasGroup;
    [SerializeField]
    private UnityEngine.UI.Image viewAnchorBack;
    [SerializeField]
    private UIPurchaseButtonViewController unitPurchaseButtonViewController;
    [SerializeField]
    private UIUnitItemViewController unitViewController;
    [SerializeField]
    private UIBubbleUnitMassageViewController bubbleMessageViewController;
    [SerializeField]
    private UIOrderDeliverItemContainer orderDeliverItemContainer;

    public override void InitView(IWWindowModel model)
    {
        base.InitView(model);

        // Clears the container before creating items, so repeated initialization does not
        // duplicate entries.
        orderDeliverItemContainer.ClearItems();
        orderDeliverItemContainer.CreateItems(IWService<OrderService, OrderManager>.Instance.Manager.GetAllOrderItems());
    }

    public override void OnModelCreated(IWWindowModel model)
    {
        base.OnModelCreated(model);

        UIOrderAlertWindowModel ownerModel = model as UIOrderAlertWindowModel;
        ownerModel.OnShowOrderInfoEvent += OnShowOrderInfoEventHandler;
    }

    public override void UpdateView(IWWindowModel model)
    {
        base.UpdateView(model);

        UIOrderAlertWindowModel ownerModel = model as UIOrderAlertWindowModel;

        if(ownerModel.CurrentOrder == null)
        {
            return;
        }
    }

    protected virtual void OnShowOrderInfoEventHandler(Order order)
    {
        UIOrderAlertWindowModel windowModel = Model as UIOrderAlertWindowModel;

        // Works from the model's CurrentOrder, not the order argument; the controller assigns
        // CurrentOrder just before raising the event.
        UnitStorageItem unitSotrageItem = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitWithItemSkill(windowModel.CurrentOrder.OrderItemType);
        IShopItem shopItem = IWService<ShopService, ShopManager>.Instance.Manager.GetShopItemByPurchaseableItem(unitSotrageItem);
        // The button callback ignores its argument and buys the unit storage item captured here.
        unitPurchaseButtonViewController.UpdateView(shopItem, IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("unknown.recipe.button.hire.for", "no text"), (_shopItem) =>
        {
            IWService<ShopService, ShopManager>.Instance.Manager.PurchaseItem(unitSotrageItem, (purchasedItem) =>
            {
                // On a successful purchase, the view refreshes first and then notifies the
                // controller, whose handler closes the window.
                UpdateView(Model);

                if (windowModel.OnUnitPurchasedEvent != null)
                {
                    windowModel.OnUnitPurchasedEvent(unitSotrageItem);
                }
            });
        });

        unitViewController.InitView(unitSotrageItem);

        // The first delivering item of the unit drives both the bubble text and which list entry
        // gets selected.
        OrderItemType orderType = unitSotrageItem.DeliveringItems[0];
        string orderTypeInline = IWService<OrderService, OrderManager>.Instance.Manager.GetInlineTextIcon(orderType);
        string message = String.Format(IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("unknown.recipe.bubble.hire.me.to.deliver", "no text"), orderTypeInline);
        UnitBones unitBones = unitViewController.GetComponentInChildren<UnitBones>();

        bubbleMessageViewController.gameObject.SetActive(true);
        BubbleData bubbleData = new BubbleData
        {
            Message = message
        };
        bubbleMessageViewController.ShowBubble(bubbleData, unitBones.HeadFrontAnchor, true);
        // After the bubble is shown, its transform is moved directly onto the unit's head-front
        // anchor.
        bubbleMessageViewController.CachedTransform.position = unitBones.HeadFrontAnchor.position;

        // Refreshes the existing items rather than recreating them.
        orderDeliverItemContainer.UpdateItems(IWService<OrderService, OrderManager>.Instance.Manager.GetAllOrderItems());
        
        // Every item whose entity equals the chosen type is selected. Nothing is deselected here;
        // deselection happens in OnViewClose.
        for(int i=0; i < orderDeliverItemContainer.Items.Count; i++)
        {
            NSUIEntityItemViewController<OrderItemType> item = orderDeliverItemContainer.Items[i];

            if(item.CurrentEntity == orderType)
            {
                UIOrderDeliverItemViewController deliverItem = item as UIOrderDeliverItemViewController;
                deliverItem.Select();
            }
        }
    }

    public override void OnViewShow()
    {
        base.OnViewShow();

        DG.Tweening.DOTween.Kill(gameObject);

        // Resets the starting state before tweening: scale 0, backdrop alpha 0 and canvas alpha 0,
        // animated to 1, 0.5 and 1 over 0.2 s.
        viewAnchor.localScale = Vector3.zero;
        viewAnchorBack.color = new Color(viewAnchorBack.color.r, viewAnchorBack.color.g, viewAnchorBack.color.b, 0f);

        viewAnchor.DOScale(new Vector3(1f, 1f, 1f), 0.2f).SetEase(DG.Tweening.Ease.OutBack).SetId(gameObject);
        viewAnchorBack.DOFade(0.5f, 0.2f).SetId(gameObject);
        viewAnchorCanvasGroup.alpha = 0f;
        viewAnchorCanvasGroup.DOFade(1f, 0.2f).SetEase(DG.Tweening.Ease.OutExpo).SetId(gameObject);
    }

    public override void OnViewClose()
    {
        base.OnViewClose();

        // Clears every selection on close, so the next order starts with no highlighted item.
        for (int i = 0; i < orderDeliverItemContainer.Items.Count; i++)
        {
            NSUIEntityItemViewController<OrderItemType> item = orderDeliverItemContainer.Items[i];

            UIOrderDeliverItemViewController deliverItem = item as UIOrderDeliverItemViewController;
            deliverItem.Deselect();
        }

        DG.Tweening.DOTween.Kill(gameObject);

        viewAnchor.DOScale(new Vector3(0f, 0f, 0f), 0.2f).SetEase(DG.Tweening.Ease.InBack).SetId(gameObject);
        // This fade has no id, so DOTween.Kill(gameObject) at the next show does not stop it.
        viewAnchorBack.DOFade(0f, 0.2f);
        viewAnchorCanvasGroup.DOFade(0f, 0.2f).SetEase(DG.Tweening.Ease.InExpo).SetId(gameObject);
    }
}
