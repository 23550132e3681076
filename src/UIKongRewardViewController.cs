/*
 * Shows the reward for logging in through Kongregate. The item is hidden once the configured login
 * shop item is in purchase history, and otherwise shows that shop entry. The button opens the
 * Kongregate panel and logs a login-attempt design event to analytics, whatever the login's later
 * outcome.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIKongRewardViewController : IWBaseMonoBehaviour
{
    [SerializeField]
    private UIRewardItemViewController rewardItemViewController;

    public virtual void UpdateView()
    {
        if (ProfileService.Current.IsPurchasedHistoryHas(IWService<ConfigService, RRConfig>.Instance.Manager.KongLoginShopItemUid))
        {
            rewardItemViewController.gameObject.SetActive(false);
        }
        else
        {
            rewardItemViewController.gameObject.SetActive(true);
            ShopItem shopItem = IWService<ShopService, ShopManager>.Instance.Manager.GetStorageItem(IWService<ConfigService, RRConfig>.Instance.Manager.KongLoginShopItemUid);
            rewardItemViewController.UpdateView(shopItem);
        }
    }

    public virtual void InitView()
    {
        UpdateView();
    }

    public virtual void KongButtonEvent()
    {
        IWService<NSKongregateService, NSKongregateManager>.Instance.Manager.OpenPanel();
        IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent("Social:Kong:LoginAttempt");
    }
}
