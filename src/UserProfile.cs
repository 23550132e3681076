/*
 * Serializable save data for one player. It covers currencies, level, orders, statistics, owned
 * storage items, purchase history, tutorial flags, mission, rival and gift progress, and a queue
 * of pending rewards. Storage item and purchase methods change the dictionaries in place and
 * create entries on demand. Queued rewards are shown one at a time: a popup opens only when no
 * blocking window is showing, and its claim action buys the reward through the shop before
 * removing it from the queue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class UserProfile
{
    /// <summary>
    /// Profiles whose SystemVersion differs from this value are migrated by
    /// ProfileManager.CheckMigration.
    /// </summary>
    public const int CurrentSystemVersion = 6;

    /// <summary>
    /// ProfileManager increments version on each upload. systemVersion is the data format version
    /// compared against CurrentSystemVersion.
    /// </summary>
    private int version;
    private int systemVersion;
    private string lastSyncDate;

    private string uid;

    private Dictionary<Currency, Cash> currentCashes = new Dictionary<Currency, Cash>();
    private UserGameSettings gameSettings = new UserGameSettings();
    private UnitType selectedUnit;
    /// <summary>
    /// Left null by the constructor. ProfileManager.GetDefaultProfile sets a level-1 instance.
    /// </summary>
    private PlayerLevel currentPlayerLevel;

    private List<Order> activeOrders = new List<Order>();

    private UserStatistic statistic = new UserStatistic();
    private Dictionary<string, StorageItemContainer> purchasedStorageItems = new Dictionary<string, StorageItemContainer>();

    private NSTimersData timersData;

    private Dictionary<string, bool> tutorialStates = new Dictionary<string, bool>();

    private Dictionary<string, List<string>> purchasedHistory = new Dictionary<string, List<string>>();

    private MissionsProgress missionsProgress = new MissionsProgress();

    private RivalsProgress rivalsProgress = new RivalsProgress();

    private List<string> rewardsQueue = new List<string>();
    private string clientId;
    private GiftsProgress giftsProgress = new GiftsProgress();

    #region public fields
    /// <summary>
    /// Gives every new profile a random GUID Uid, which GetDefaultProfile replaces with the device
    /// identifier.
    /// </summary>
    public UserProfile()
    {
        Uid = Guid.NewGuid().ToString();  
    }
    public GiftsProgress GiftsProgress
    {
        get { return giftsProgress; }
        set { giftsProgress = value; }
    }

    public RivalsProgress RivalsProgress
    {
        get { return rivalsProgress; }
        set { rivalsProgress = value; }
    }

    public UserStatistic Statistic
    {
        get { return statistic; }
        set { statistic = value; }
    }

    public MissionsProgress MissionsProgress
    {
        get { return missionsProgress; }
        set { missionsProgress = value; }
    }

    public string LastSyncDate
    {
        get { return lastSyncDate; }
        set { lastSyncDate = value; }
    }

    public UserGameSettings GameSettings
    {
        get { return gameSettings; }
        set { gameSettings = value; }
    }

    public Dictionary<string, List<string>> PurchasedHistory
    {
        get { return purchasedHistory; }
        set { purchasedHistory = value; }
    }

    public int SystemVersion
    {
        get { return systemVersion; }
        set { systemVersion = value; }
    }

    public int Version
    {
        get { return version; }
        set { version = value; }
    }

    public NSTimersData TimersData
    {
        get { return timersData; }
        set { timersData = value; }
    }

    public Dictionary<Currency, Cash> CurrentCashes
    {
        get { return currentCashes; }
        set { currentCashes = value; }
    }

    public PlayerLevel CurrentPlayerLevel
    {
        get { return currentPlayerLevel; }
        set { currentPlayerLevel = value; }
    }

    public List<string> RewardsQueue
    {
        get { return rewardsQueue; }
        set { rewardsQueue = value; }
    }

    public List<Order> ActiveOrders
    {
        get { return activeOrders; }
        set { activeOrders = value; }
    }

    public Dictionary<string, bool> TutorialStates
    {
        get { return tutorialStates; }
        set { tutorialStates = value; }
    }

    /// <summary>
    /// Read-only and created lazily: the first read stores a new GUID, and later reads return that
    /// same GUID.
    /// </summary>
    public string ClientID
    {
        get
        {
            if (string.IsNullOrEmpty(clientId))
            {
                clientId = Guid.NewGuid().ToString();
            }
            return clientId;
        }
    }

    public Dictionary<string, StorageItemContainer> PurchasedStorageItems
    {
        get { return purchasedStorageItems; }
        set { purchasedStorageItems = value; }
    }

    public string Uid
    {
        get { return uid; }
        set { uid = value; }
    }


    public UnitType SelectedUnit
    {
        get { return selectedUnit; }
        set { selectedUnit = value; }
    }
    #endregion

    public override string ToString()
    {
        return string.Format("[UserProfile: SystemVersion={0}, Version={1}, TimersData={2}, CurrentCashes={3}, CurrentPlayerLevel={4}, ActiveOrders={5}, TutorialStates={6}, PurchasedStorageItems={7}, Uid={8}, SelectedUnit={9}]", SystemVersion, Version, TimersData, CurrentCashes, CurrentPlayerLevel, ActiveOrders, TutorialStates, PurchasedStorageItems, Uid, SelectedUnit);
    }

    #region public methods

    /// <summary>
    /// Adds to an existing container's Amount, or creates a new container with Capacity -1 holding
    /// the given amount. It returns the stored container so callers can read the new total. For
    /// example, 3 owned plus 2 returns a container with Amount 5.
    /// </summary>
    public virtual StorageItemContainer AddStorageItem(string uid, ObscuredInt amount)
    {
        if (purchasedStorageItems.ContainsKey(uid))
        {
            StorageItemContainer itemContainer = purchasedStorageItems[uid];
            itemContainer.Amount += amount;
        }
        else
        {
            purchasedStorageItems.Add(uid, 
                new StorageItemContainer
                    {
                        Amount = amount,
                        Capacity = -1,
                        Uid = uid
                    });
            
        }

        return purchasedStorageItems[uid];
    }

    /// <summary>
    /// Subtracts from the stored Amount and returns true. When the uid has no container, it returns
    /// false and changes nothing.
    /// </summary>
    public virtual bool RemoveStorageItem(string uid, ObscuredInt amount)
    {
        if (purchasedStorageItems.ContainsKey(uid))
        {
            StorageItemContainer itemContainer = purchasedStorageItems[uid];
            itemContainer.Amount -= amount;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Never returns null. A missing uid gets an empty container (Amount 0, Capacity -1) that stays
    /// in the dictionary, so this read also adds an entry.
    /// </summary>
    public virtual StorageItemContainer GetStorageItemContainer(string uid)
    {
        if(!purchasedStorageItems.ContainsKey(uid))
        {
            purchasedStorageItems.Add(uid, new StorageItemContainer()
            {
                Amount = 0,
                Capacity = -1,
                Uid = uid
            });
        }
        return purchasedStorageItems[uid];
    }

    /// <summary>
    /// Appends the current UTC time as a string for each purchase. A new uid first gets an empty
    /// list, and the recursive call then takes the first branch to add the timestamp. As a result,
    /// a uid registered here holds one timestamp per call.
    /// </summary>
    public virtual void RegisterPurchase(string purchaseUid)
    {
        if (purchasedHistory.ContainsKey(purchaseUid))
        {
            purchasedHistory[purchaseUid].Add(System.DateTime.UtcNow.ToString()); 
        }
        else
        {
            purchasedHistory.Add(purchaseUid, new List<string>() );
            RegisterPurchase(purchaseUid);
        }    
    }

    /// <summary>
    /// Checks only that the uid has a history entry, not how many timestamps it holds.
    /// </summary>
    public virtual bool IsPurchasedHistoryHas(string purchaseUid)
    {
        return purchasedHistory.ContainsKey(purchaseUid);
    }

    public virtual void RemoveFromHistory(string purchaseUid)
    {
        if (purchasedHistory.ContainsKey(purchaseUid))
        {
            purchasedHistory.Remove(purchaseUid);
        }
    }

    /// <summary>
    /// Queues the reward and immediately tries to show it. If a blocking window is open, the reward
    /// waits in the queue for a later CheckRewards call.
    /// </summary>
    public virtual void AddRewardToQueue(string itemUid)
    {
        rewardsQueue.Add(itemUid);

        CheckRewards();
    }

    /// <summary>
    /// List.Remove drops only the first matching uid, so a reward queued twice stays in the queue
    /// once.
    /// </summary>
    public virtual void CompleteReward(string itemUid)
    {
        rewardsQueue.Remove(itemUid);
    }

    /// <summary>
    /// True if the reward was ever registered as a purchase or is still waiting in the queue.
    /// </summary>
    public virtual bool IsHasReward(string rewardUid)
    {
        return IsPurchasedHistoryHas(rewardUid) || RewardsQueue.Contains(rewardUid);
    }

    /// <summary>
    /// Returns the most recently queued reward (last in, first out), or an empty string when the
    /// queue is empty.
    /// </summary>
    public virtual string GetReadyReward()
    {
        if (rewardsQueue.Count > 0)
        {
            return rewardsQueue[rewardsQueue.Count - 1]; 
        }

        return string.Empty;
    }

    public virtual void CheckRewards()
    {
        // Reads the queue of the service's current profile rather than this instance's fields. The
        // window checks stop a second reward popup from opening while one is shown, because the
        // reward leaves the queue only after its purchase completes.
        if (IWService<ProfileService, IProfileManager>.Instance.Manager.Profile
                .RewardsQueue.Count > 0
            &&
            IWUIManager.Instance.GetShowedWindowByName("InfoPopupWindow") == null &&
            IWUIManager.Instance.GetShowedWindowByName("LoadingWindow") == null &&
            IWUIManager.Instance.GetShowedWindowByName("SplashWindow") == null &&
            IWUIManager.Instance.GetShowedWindowByName("RewardPopupWindow") == null)
        {
            string rewardUid = ProfileService.Current.GetReadyReward();
            GetReward(rewardUid);
        }
    }

    /// <summary>
    /// Looks up the shop item, the consumable item named by its ItemUid, and localized title and
    /// message texts, with the message formatted with the reward amount. Both popup callbacks run
    /// the same claimReward action.
    /// </summary>
    private void GetReward(string rewardUid)
    {
        var rewardItem = IWService<ShopService, ShopManager>.Instance.Manager.GetStorageItem(rewardUid);
        var coinsItem = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetItemByUid(rewardItem.ItemUid);

        var window = IWUIManager.Instance.ShowWindow("RewardPopupWindow").WindowController as UIRewardPopupWindowController;

        string title = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("title.success", "no text");
        string message = string.Format(IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid("message.reward/" + rewardItem.ItemUid, "no text"), rewardItem.Amount);

        Sprite icon = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById(rewardItem.Uid);
        // Rewards priced in the Reward currency show the generic coins icon instead of the item's
        // own sprite.
        if (rewardItem.CurrentPrice.Currency == Currency.Reward)
        {
            icon = IWService<IconService, IconManager>.Instance.Manager.GetSpriteById("coins.reward");
        }

        Action claimReward = () =>
        {
            IWService<ShopService, ShopManager>.Instance.Manager.PurchaseItem(coinsItem, rewardItem, (item) =>
            {
                // For Reward or Real currency, the first active cash panel is set to the new coin
                // balance; other currencies skip this step.
                if (rewardItem.CurrentPrice.Currency == Currency.Reward || rewardItem.CurrentPrice.Currency == Currency.Real)
                {
                    if (UICashPanelViewController.ActiveCashPanels.Count > 0)
                    {
                        UICashPanelViewController.ActiveCashPanels[0].SetValue(
                            (int) ProfileService.Current.CurrentCashes[Currency.Coins].Amount, Vector3.zero, 1, false);
                    }
                }
                ProfileService.Current.CompleteReward(rewardUid);
            });
        };

        window.ShowPopup(message, title, icon, claimReward, claimReward);
    }
    #endregion
}
