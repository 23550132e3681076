/*
 * Specializes the pack view for currency packs. After the base layout, it shows best-price and
 * popular badges from the item's flags and chooses between a paid view and a free ad view. The
 * item whose Uid equals the configured watch-ad shop item gets the free view. For that item,
 * Update polls the ad manager every frame so the free button's interactable state follows the last
 * video availability. The paid button goes straight to the in-app purchase manager instead of the
 * base money check.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UICurrencyItemViewController : UIConsumableItemPackViewController
{
    [SerializeField]
    RectTransform bestPriceAnchor;

    [SerializeField]
    RectTransform mostPopularAnchor;

    [SerializeField]
    Transform realViewAnchor;

    [SerializeField]
    Transform freeViewAnchor;

    [SerializeField]
    Button freePurchaseButton;

    [SerializeField]
    TMP_Text freeButtonLabel;

    public override void UpdateView(ShopItem entity)
    {
        base.UpdateView(entity);

        IconLabel.sprite = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById(entity.Uid);
        // The icon is set again and resized to the sprite's native size, which the base class does
        // not do.
        IconLabel.SetNativeSize();

        bestPriceAnchor.gameObject.SetActive(entity.IsHasFlag(ShopItemFlag.Best));
        mostPopularAnchor.gameObject.SetActive(entity.IsHasFlag(ShopItemFlag.Popular));

        // Both views are hidden first, so exactly one of them is active after the branch below.
        realViewAnchor.gameObject.SetActive(false);
        freeViewAnchor.gameObject.SetActive(false);

        if (entity.Uid.Equals(IWService<ConfigService, RRConfig>.Instance.Manager.WatchAdShopItemUid))
        {
            freeViewAnchor.gameObject.SetActive(true);
            freeButtonLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.free.ad", "no text");
            UpdateAdVideoButton();
        }
        else
        {
            realViewAnchor.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Replaces the base step, so the money check and reward queueing in the base class are not run
    /// for these packs.
    /// </summary>
    protected override void OnPurchaseButtonEvent()
    {
        IWService<NSIAPService, NSIAPManager>.Instance.Manager.PurchaseShopItem(CurrentEntity.Uid);
    }

    public virtual void OnWatchAdButtonEvent()
    {
        var adReward = new AdReward();
        adReward.RewardUid = CurrentEntity.Uid;
        var adShowed = IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.ShowRewardedVideo(adReward, _ =>
          {
          });
    }

    public virtual void Update()
    {
        if (CurrentEntity.Uid.Equals(IWService<ConfigService, RRConfig>.Instance.Manager.WatchAdShopItemUid))
        {
            UpdateAdVideoButton();
        }
    }

    public virtual void UpdateAdVideoButton()
    {
        if (IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.LastVideoAvailabilityState)
        {
            freePurchaseButton.interactable = true;
        }
        else
        {
            freePurchaseButton.interactable = false;
        }
    }
}
