using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ProfileTests : System.IDisposable
{
    private readonly string savePath = Path.Combine(Path.GetTempPath(), "program-tests-" + System.Guid.NewGuid().ToString("N"));

    public ProfileTests()
    {
        Engine.Reset();
        Application.persistentDataPath = savePath;
    }

    public void Dispose()
    {
        if (Directory.Exists(savePath))
        {
            Directory.Delete(savePath, true);
        }
    }

    private static ProfileManager StartProfile(UserProfile profile = null)
    {
        var manager = new ProfileManager();
        manager.Init(new StoragePlayerPrefsDataMapper<UserProfile>("player.profile"));
        if (profile != null)
        {
            manager.Profile = profile;
        }
        else
        {
            manager.LoadCurrentProfile(null);
        }
        IWService<ProfileService, IProfileManager>.Instance.SetManager(manager);
        IWService<TutorialService, TutorialManager>.Instance.SetManager(new TutorialManager());
        return manager;
    }

    [Fact]
    public void SavedProfileLoadsBackWithItsAmountsAndCompletedTutorials()
    {
        var profile = new UserProfile
        {
            CurrentCashes = new Dictionary<Currency, Cash> { { Currency.Coins, new Cash { Currency = Currency.Coins, Amount = 120 } } },
        };
        StartProfile(profile);
        profile.AddStorageItem("storageitem/consumable/Medkit", 3);
        profile.AddStorageItem("storageitem/consumable/Medkit", 2);
        IWService<TutorialService, TutorialManager>.Instance.Manager.CompleteTutorial("FirstLaunch");

        Engine.Reset();
        StartProfile();

        var loaded = ProfileService.Current;
        Assert.Equal(120, (int)loaded.CurrentCashes[Currency.Coins].Amount);
        Assert.Equal(5, (int)loaded.GetStorageItemContainer("storageitem/consumable/Medkit").Amount);
        Assert.True(IWService<TutorialService, TutorialManager>.Instance.Manager.IsTutorialComplete("FirstLaunch"));
        Assert.False(IWService<TutorialService, TutorialManager>.Instance.Manager.IsTutorialComplete("FirstRun"));
    }

    [Fact]
    public void RewardedVideoSkipsTheOrdersCooldown()
    {
        var order = new Order { Uid = "order.1", Cooldown = 600 };
        StartProfile(new UserProfile { ActiveOrders = new List<Order> { order } });
        IWService<OrderService, OrderManager>.Instance.SetManager(new OrderManager());
        IWService<NSTimerService, NSTimerManager>.Instance.SetManager(new GameObject("timers").AddComponent<NSTimerManager>());
        var ads = new GameObject("supersonic.manager").AddComponent<NSSupersonicManager>();
        ads.Init("key", "user", new AdRewardAdapter());
        IWService<NSSupersonicService, NSSupersonicManager>.Instance.SetManager(ads);
        Engine.Frame();
        order.RestoreOrder();
        Assert.False(order.IsReady());

        bool watched = false;
        Assert.True(ads.ShowRewardedVideo(new AdReward { RewardUid = "restore.order" + order.Uid }, _ => watched = true));
        Engine.Run(1f);
        Assert.False(order.IsReady());
        Engine.Run(3f);

        Assert.True(watched);
        Assert.True(order.IsReady());
        Assert.Empty(Engine.Exceptions);
    }
}
