/*
 * Shows the reward for logging in to Facebook. The reward item is hidden once the configured login
 * shop item is in purchase history; otherwise it shows that shop entry. The button starts a
 * Facebook login, and its result callback does nothing here.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFBRewardViewController : IWBaseMonoBehaviour
{
    [SerializeField]
    private UIRewardItemViewController rewardItemViewController;

    public virtual void UpdateView()
    {
        if(ProfileService.Current.IsPurchasedHistoryHas(IWService<ConfigService, RRConfig>.Instance.Manager.FBLoginShopItemUid))
        {
            rewardItemViewController.gameObject.SetActive(false);
        }
        else
        {
            rewardItemViewController.gameObject.SetActive(true);
            ShopItem shopItem = IWService<ShopService, ShopManager>.Instance.Manager.GetStorageItem(IWService<ConfigService, RRConfig>.Instance.Manager.FBLoginShopItemUid);
            rewardItemViewController.UpdateView(shopItem);
        }
    }

    public virtual void InitView()
    {
        UpdateView();
    }

    public virtual void FBButtonEvent()
    {
        IWService<NSFacebookService, NSFacebookManager>.Instance.Manager.Login((NSFBResult result) =>
        {
        });
    }
}
