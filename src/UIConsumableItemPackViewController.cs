/*
 * Displays one shop pack for a consumable item: a localized title from the item type, an amount
 * label, an icon and a buy button. The purchase button controller is not serialized directly;
 * InitView looks it up under the linker object, so InitView must run before UpdateView. Clicking
 * buy passes through OnPurchaseButtonEvent and OnPurchaseConfirmed. These queue the pack's Uid as
 * a reward in the profile only when the shop manager reports enough money, and subclasses can
 * override each virtual step.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UIConsumableItemPackViewController : NSUIEntityItemViewController<ShopItem>
{
    [SerializeField]
    IWUISubWindowLinker purchaseButtonViewControllerLinker;

    [SerializeField]
    private TMP_Text titleLabel;

    [SerializeField]
    private Image iconLabel;

    [SerializeField]
    private TMP_Text packAmountLabel;

    private UIPurchaseButtonViewController purchaseButtonViewController;

    public UIPurchaseButtonViewController PurchaseButtonViewController
    {
        get
        {
            return purchaseButtonViewController;
        }
    }

    public Image IconLabel
    {
        get
        {
            return iconLabel;
        }
    }

    public override void UpdateView(ShopItem entity)
    {
        base.UpdateView(entity);

        var consumableItem = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetItemByUid(entity.ItemUid);
        titleLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid(
            string.Format("title.name.{0}", consumableItem.ItemType.ToString()), "no text");

        // Coin packs show the bare amount, such as 500, while other item types show a multiplier
        // such as x3.
        if (consumableItem.ItemType == ConsumableItemType.Coins)
        {
            packAmountLabel.text = string.Format("{0}", entity.Amount);
        }
        else
        {
            packAmountLabel.text = string.Format("x{0}", entity.Amount);
        }

        iconLabel.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById(entity.Uid);
        purchaseButtonViewController.UpdateView(entity, IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("label.buy", "no text"), _ =>
        {
            OnPurchaseButtonEvent();
        });
    }

    protected virtual void OnPurchaseButtonEvent()
    {
        OnPurchaseConfirmed();
    }

    protected virtual void OnPurchaseConfirmed()
    {
        if (IWService<ShopService, ShopManager>.Instance.Manager.CheckEnoughMoney(CurrentEntity))
        {
            ShowRewardPurchase();
        }
    }

    protected virtual void ShowRewardPurchase()
    {
        ProfileService.Current.AddRewardToQueue(CurrentEntity.Uid);
    }

    public override void InitView(ShopItem entity)
    {
        base.InitView(entity);
        // UpdateView dereferences this field, so it has to be set here before any UpdateView call.
        purchaseButtonViewController = purchaseButtonViewControllerLinker.GetComponentInChildren<UIPurchaseButtonViewController>();
    }

    /// <summary>
    /// The handler is subscribed only while the object is enabled; OnDisable removes it with the
    /// same priority, so subscribe and unsubscribe stay paired.
    /// </summary>
    protected virtual void OnEnable()
    {
        EventDispatcher.Instance.AddListener<PurchasedItemEvent>(OnPurchasedItemEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<PurchasedItemEvent>(OnPurchasedItemEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnPurchasedItemEventHandler(PurchasedItemEvent purchasedItemEvent)
    {
        if (purchasedItemEvent.TargetShopItem == CurrentEntity)
        {
        }
    }
}
