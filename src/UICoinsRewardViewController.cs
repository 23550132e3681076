/*
 * Offers coins for watching a rewarded ad and keeps the offer's widgets in step with purchase
 * history and ad availability. UpdateView hides the reward item once the configured special-ad
 * shop item appears in the profile's purchase history. Otherwise it fills the item from the shop
 * storage entry with that same uid. LateUpdate re-checks video availability every frame, so the ad
 * view appears and disappears without any outside call. The button handler opens an info popup,
 * and on confirm asks the ad manager to play a rewarded video tagged with that uid.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UICoinsRewardViewController : IWBaseMonoBehaviour
{
    [SerializeField]
    private UIRewardItemViewController rewardItemViewController;

    [SerializeField]
    private RectTransform rewardView;

    public virtual void UpdateView()
    {
        if(ProfileService.Current.IsPurchasedHistoryHas(IWService<ConfigService, RRConfig>.Instance.Manager.SpecAdRewardShopItemUid))
        {
            rewardItemViewController.gameObject.SetActive(false);
        }
        else
        {
            rewardItemViewController.gameObject.SetActive(true);
            ShopItem shopItem = IWService<ShopService, ShopManager>.Instance.Manager.GetStorageItem(IWService<ConfigService, RRConfig>.Instance.Manager.SpecAdRewardShopItemUid);
            rewardItemViewController.UpdateView(shopItem);
        }
    }

    public virtual void LateUpdate()
    {
        UpdateAdVideoButton();
    }

    public virtual void UpdateAdVideoButton()
    {
        // Both conditions must hold: the last known video availability is true and the reward
        // delay has run down to zero or below. A remaining delay of 0.5, for example, keeps the
        // view hidden.
        if (IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.LastVideoAvailabilityState && IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.RewardVideoDelay <= 0)
        {
            rewardView.gameObject.SetActive(true);
        }
        else
        {
            rewardView.gameObject.SetActive(false);
        }
    }

    public virtual void InitView()
    {
        UpdateView();
    }

    public virtual void GetRewardButtonEvent()
    {
        ShopItem shopItem = IWService<ShopService, ShopManager>.Instance.Manager.GetStorageItem(IWService<ConfigService, RRConfig>.Instance.Manager.SpecAdRewardShopItemUid);

        // With the fallback text "{0}", a missing localized string still makes the popup show the
        // shop item's amount on its own.
        string message = string.Format(IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.spec.ad", "{0}"), shopItem.Amount);
        string title = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.spec.ad", "no text");
        string buttonTitle = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.watch.ad", "no text");

        UIInfoPopupWindowController controller = IWUIManager.Instance.ShowWindow("InfoPopupWindow").WindowController as UIInfoPopupWindowController;
        controller.ShowPopupWithButton(message, title, buttonTitle,
            () =>
            {
                AdReward reward = new AdReward();
                reward.RewardUid = IWService<ConfigService, RRConfig>.Instance.Manager.SpecAdRewardShopItemUid;

                bool result = IWService<NSSupersonicService, NSSupersonicManager>.Instance.Manager.ShowRewardedVideo(reward, (IAdRewardAdapter rewardItem) =>
                {
                });
            },
            () =>
            {
            });
    }
}
