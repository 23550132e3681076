/*
 * Grants the reward picked for a rewarded ad, chosen by its uid. The revive uid does nothing here.
 * A uid starting with the restore-order prefix unlocks the active order named by the rest of the
 * uid. Any other uid is queued on the current profile.
 */
using UnityEngine;

public class AdRewardAdapter : IAdRewardAdapter
{
    public const string ReviveRewardUid = "revive";
    public const string RestoreOrderRewardPrefix = "restore.order";

    public AdReward TargetReward { get; set; }

    #region API

    public virtual void ApplyReward()
    {
        string rewardUid = TargetReward.RewardUid;
        Debug.Log("[AdReward] " + rewardUid);

        if (rewardUid == ReviveRewardUid)
        {
            // the revive window revives on NSSupersonicManager.OnGetReward
            return;
        }

        if (rewardUid.StartsWith(RestoreOrderRewardPrefix))
        {
            // For "restore.order42" the order uid looked up is "42".
            Order order = IWService<OrderService, OrderManager>.Instance.Manager.GetActiveOrderByUid(rewardUid.Substring(RestoreOrderRewardPrefix.Length));
            // If no active order has that uid, nothing is granted and nothing is queued.
            if (order != null)
            {
                order.UnlockOrder();
            }
            return;
        }

        ProfileService.Current.AddRewardToQueue(rewardUid);
    }

    #endregion
}
