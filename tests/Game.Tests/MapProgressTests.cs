/*
 * Each test rebuilds the profile through StartTheMap, which writes the level, coins, peppers and
 * kicked regions into ProfileService.Current before quitting and starting again. It then drives
 * the city window, the rival popup and the gift box with Player.Execute clicks and checks
 * MapController and the profile. Region(index) reads MapController.Instance.RegionControllers by
 * position: Region(0) holds the starting rival, and Region(1) is what the Region2 button buys.
 * Peppers is the Amount of the pepper storage container.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The map's progression as the player drives it: buying the second district from the city window,
// kicking a rival out with peppers for a bigger experience multiplier, and opening the gift box it leaves.
public class MapProgressTests : PlayedGame
{
    private const string Pepper = "storageitem/consumable/Pepper";
    private const string RegionButton = "UIManager/CityWindow/Regions/Region2";
    private const string Rival = "UIManager/RivalInfoPopupWindow/Content/";

    private static int Peppers
    {
        get { return ProfileService.Current.GetStorageItemContainer(Pepper).Amount; }
    }

    private static RegionController Region(int index)
    {
        return MapController.Instance.RegionControllers[index];
    }

    // A profile past both tutorials with these values, started again on the map.
    private static void StartTheMap(int level, int coins, int peppers, params int[] kickedRegions)
    {
        UserProfile profile = ProfileService.Current;
        profile.TutorialStates["FirstLaunch"] = true;
        profile.TutorialStates["FirstRun"] = true;
        profile.CurrentPlayerLevel.CurrentLevel = level;
        profile.CurrentCashes[Currency.Coins].Amount = coins;
        profile.GetStorageItemContainer(Pepper).Amount = peppers;
        // AddRange appends, so any regions already in the list stay there.
        profile.RivalsProgress.KickedAwayRegions.AddRange(kickedRegions);
        Player.Execute("quit");
        Start();
    }

    [Fact]
    public void BuyingTheSecondRegionUnlocksItWithItsOrdersAndItsRival()
    {
        // The setup is level 2, exactly the 200 coins the price label shows, and region 1 already
        // in the kicked list.
        StartTheMap(2, 200, 0, 1);
        Assert.Equal("Buy", Text(RegionButton + "/TitleLabel"));
        Assert.Equal("200", Text(RegionButton + "/PriceLabel"));

        Player.Execute("click " + RegionButton);
        Player.Execute("wait 3");

        RegionController region = Region(1);
        // The purchase takes all 200 coins.
        Assert.Equal(0, Coins);
        Assert.True(RegionService.Instance.Manager.IsRegionUnlocked(region.CurrentRegion));
        // The bought region gets one marker per unit of OrdersCapacity, each holding an order of
        // that region, and it has a single rival.
        Assert.Equal(region.CurrentRegion.OrdersCapacity, region.StageMarkers.Count);
        Assert.All(region.StageMarkers, marker => Assert.Equal(region.CurrentRegion.Uid, marker.CurrentOrder.RegionUid));
        Assert.Equal("rival.2", region.RivalMarkers.Single().CurrentRival.Uid);
        // The Selection overlay for Region2 is hidden once the region is bought, and so is its buy
        // button below.
        Assert.False(Engine.FindByPath("GameMap(Clone)/Regions/Region2/Selection").activeSelf);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), particles => particles.name == "Firework(Clone)");
        Assert.False(Engine.FindByPath(RegionButton).activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheRegionStaysLockedBelowItsLevelAndWithoutItsPrice()
    {
        StartTheMap(1, 200, 0);
        // At level 1 the click neither charges nor asks anything.
        Assert.Equal("Unlocks at level 2", Text(RegionButton + "/TitleLabel"));
        Player.Execute("click " + RegionButton);
        Assert.Equal(200, Coins);
        Assert.False(IsShown("PopupWindow"));

        ProfileService.Current.CurrentPlayerLevel.CurrentLevel = 2;
        // These are set without a restart, so the next click reads them. 199 is one short of the
        // 200 price, so a popup opens instead of a purchase.
        ProfileService.Current.CurrentCashes[Currency.Coins].Amount = 199;
        Player.Execute("click " + RegionButton);
        Assert.Equal("PopupWindow", IWUIManager.Instance.GetTopWindow().WindowName);
        Player.Execute("click UIManager/PopupWindow/View/NoButton");
        Player.Execute("wait 3");

        // After No, the coins, the lock, the empty marker list and the buy button are all
        // unchanged.
        Assert.Equal(199, Coins);
        Assert.False(RegionService.Instance.Manager.IsRegionUnlocked(Region(1).CurrentRegion));
        Assert.Empty(Region(1).StageMarkers);
        Assert.True(Engine.FindByPath(RegionButton).activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void KickingTheRivalWithEnoughPeppersRaisesTheMultiplierAndLeavesAGiftBox()
    {
        StartTheMap(1, 0, 5);
        Player.Execute("click RivalMarker(Clone)");
        // 5 of the 5 peppers needed are held.
        Assert.Equal("5/5", Text(Rival + "Progress/Value"));
        Assert.Equal("Kick the clown out with peppers and earn experience x2!", Text(Rival + "DescriptionLabel"));

        Player.Execute("click " + Rival + "KickAwayButton");
        Player.Execute("wait 1");

        // The kick spends all 5 peppers and doubles the experience multiplier.
        Assert.Equal(0, Peppers);
        Assert.Equal(2, AbilityService.Instance.Manager.GetCurrentExpMultiplier());
        Assert.False(IsShown("RivalInfoPopupWindow"));
        Assert.Empty(Region(0).RivalMarkers);
        // Single asserts that the kick left exactly one box, gift.1, placed at the position of the
        // rival's anchor.
        GiftBoxViewController box = MapController.Instance.GeneratedBoxes.Values.Single();
        Assert.Equal("gift.1", box.CurrentGift.Uid);
        Assert.True(box.gameObject.activeInHierarchy);
        Assert.Equal(Region(0).RivalAnchor.position, box.CachedTransform.position);

        Player.Execute("click StageMarker(Clone)");
        // The stage popup then shows the new multiplier on the order.
        Assert.Equal("x2", Text("UIManager/StageInfoPopupWindow/Content/ExpMultiplierLabel"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WithTooFewPeppersTheRivalCannotBeKicked()
    {
        StartTheMap(1, 0, 4);
        Player.Execute("click RivalMarker(Clone)");
        Assert.Equal("4/5", Text(Rival + "Progress/Value"));
        // With 4 of 5 peppers the real button is hidden and its disabled copy shows; clicking the
        // copy changes nothing below.
        Assert.False(Engine.FindByPath(Rival + "KickAwayButton").activeSelf);
        Assert.True(Engine.FindByPath(Rival + "KickAwayButtonDisabled").activeSelf);
        Player.Execute("click " + Rival + "KickAwayButtonDisabled");

        Assert.Equal(4, Peppers);
        Assert.Empty(ProfileService.Current.RivalsProgress.KickedAwayRegions);
        Assert.Empty(MapController.Instance.GeneratedBoxes);
        Assert.Single(Region(0).RivalMarkers);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EachKickedRivalMultipliesTheOrdersExperience()
    {
        StartTheMap(1, 0, 0);
        Order order = Region(0).StageMarkers[0].CurrentOrder;
        // The base experience with no regions added by this test.
        int exp = order.GetTargetExp();

        // GetTargetExp is read again on the same order without a restart, and each added region
        // raises the factor by one: with a base of 10, one gives 20 and two give 30.
        ProfileService.Current.RivalsProgress.KickedAwayRegions.Add(1);
        Assert.Equal(2 * exp, order.GetTargetExp());
        ProfileService.Current.RivalsProgress.KickedAwayRegions.Add(2);
        Assert.Equal(3 * exp, order.GetTargetExp());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OpeningTheGiftBoxShowsBothPopupsAndTheDecorationStaysOnTheMap()
    {
        // The gift is queued before StartTheMap so that the restarted map generates its box;
        // region 1 is kicked in the same setup.
        ProfileService.Current.GiftsProgress.GiftsQueue.Add("gift.1");
        StartTheMap(1, 0, 0, 1);
        Assert.False(Engine.FindByPath("GameMap(Clone)/Staff/gift.staff.1").activeSelf);

        Player.Execute("click gift.box(Clone)");
        Player.Execute("wait 3");
        Assert.False(IsShown("GiftPopupWindow")); // the staff flies up first; its popup comes 3.5 s on
        // After the 3 s already waited, the popup must appear within 1 more.
        Until(() => IsShown("GiftPopupWindow"), 1);
        Assert.Equal("NEW ITEM ON THE MAP!", Text("UIManager/GiftPopupWindow/View/TitleLabel"));
        Player.Execute("click UIManager/GiftPopupWindow/View/OkButton");
        Until(() => IsShown("AbilityRewardPopupWindow"), 2);
        Assert.Equal("x2", Text("UIManager/AbilityRewardPopupWindow/View/CoefLabel"));
        Player.Execute("click UIManager/AbilityRewardPopupWindow/View/OkButton");
        Player.Execute("wait 6");

        // Opening the box moves gift.1 from the queue to the claimed list and hides the box.
        Assert.Equal("gift.1", ProfileService.Current.GiftsProgress.ClaimedGifts.Single());
        Assert.Empty(ProfileService.Current.GiftsProgress.GiftsQueue);
        Assert.False(Engine.FindByPath("gift.box(Clone)").activeSelf);

        Player.Execute("quit");
        Start();
        // After a restart the decoration of gift.1 is shown, gift.staff.2 stays hidden, and no box
        // is generated again.
        Assert.True(Engine.FindByPath("GameMap(Clone)/Staff/gift.staff.1").activeInHierarchy);
        Assert.False(Engine.FindByPath("GameMap(Clone)/Staff/gift.staff.2").activeSelf);
        Assert.Empty(MapController.Instance.GeneratedBoxes);
        Assert.Empty(Engine.Exceptions);
    }
}
