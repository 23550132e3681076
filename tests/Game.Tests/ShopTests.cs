/*
 * Drives the shop through Player command strings ("click", "wait", "quit"), then checks both the
 * on-screen labels and the amounts stored in the profile. Each test starts on the map with a given
 * coin count, opens a shop tab through OpenTheShop, and follows the purchase into the reward
 * popup. Coins and items are credited only when that popup is claimed or closed, not when it
 * opens. Real-money packs go through only while GoogleIAB.PayForTests is set. Every test ends by
 * requiring Engine.Exceptions to be empty.
 */
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shop as the player uses it (consumable packs, power-up upgrades, coin packs, the free video pack),
// the city's special offer, and the reward popup through which the queued rewards are collected.
public class ShopTests : PlayedGame
{
    private const string Shop = "UIManager/ShopWindow/";
    /// <summary>
    /// Paths name instantiated objects by their "(Clone)" suffix, which Unity appends to copies of
    /// a prefab.
    /// </summary>
    private const string Page = Shop + "Canvas/ScrollView/Content/";
    private const string MedkitPack = Page + "ItemsPage/Item(Clone)/Packs/Pack(Clone)/PurchaseButton/PurchaseButtonSubWindow(Clone)";
    private const string CoinPack = Page + "CoinsPage/Item(Clone)/Packs/Pack(Clone)/RealView/PurchaseButton/PurchaseButtonSubWindow(Clone)";
    private const string Upgrade = Page + "UpgradesPage/Item(Clone)/";
    private const string Reward = "UIManager/RewardPopupWindow/View/";
    private const string Offer = "UIManager/CityWindow/Top/FreeCoins/Reward";

    /// <summary>
    /// Reads the medkit count from the profile's storage, looked up by the item's Uid, so it can be
    /// compared with the label shown in the shop.
    /// </summary>
    private static int Medkits
    {
        get { return ProfileService.Current.GetStorageItemContainer(ConsumableItemsService.Instance.Manager.GetItemByType(ConsumableItemType.Medkit).Uid).Amount; }
    }

    /// <summary>
    /// The main panel's shop tab must be clicked before a tab inside the shop; tab is a child name
    /// under Canvas/Tabs, such as "ItemsTab".
    /// </summary>
    private static void OpenTheShop(string tab)
    {
        Player.Execute("click UIManager/MainPanelWindow/Panel/Tabs/ShopTab");
        Player.Execute("click " + Shop + "Canvas/Tabs/" + tab);
    }

    [Fact]
    public void MedkitPackBoughtWithCoinsIsCollectedThroughTheRewardPopup()
    {
        MapAfterTheTutorial(60);
        int medkits = Medkits;
        OpenTheShop("ItemsTab");
        // A balance of 60 matches this price exactly, so the claim leaves 60 − 60 = 0.
        Assert.Equal("60", Text(MedkitPack + "/PriceLabel"));

        Player.Execute("click " + MedkitPack);
        Assert.True(IsShown("RewardPopupWindow"));
        Assert.Equal("You got 3 medkits!", Text(Reward + "MessageLabel"));
        // Coins are still 60 while the popup is open, because the price is taken only at claim.
        Assert.Equal(60, Coins);

        Player.Execute("click " + Reward + "ClaimButton");
        Assert.Equal(0, Coins);
        Assert.Equal(medkits + 3, Medkits);
        Assert.Equal((medkits + 3).ToString(), Text(Page + "ItemsPage/Item(Clone)/AmountLabel"));
        // After the popup closes, the count is checked again to show the claim was applied once
        // and not repeated.
        Player.Execute("wait 2");
        Assert.False(IsShown("RewardPopupWindow"));
        Assert.Equal(medkits + 3, Medkits);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UpgradingAPowerUpRaisesItsLevelAndTakesItsPrice()
    {
        MapAfterTheTutorial(100);
        // The duration is read before upgrading so that the later check can expect exactly one
        // more.
        int duration = BonusService.Instance.Manager.GetBonusDuration(BonusType.Carnival);
        OpenTheShop("UpgradesTab");
        Assert.Equal("Carnival", Text(Upgrade + "TitleLabel"));
        Assert.Equal("50", Text(Upgrade + "UpgradeButton/PriceLabel"));

        Player.Execute("click " + Upgrade + "UpgradeButton");
        // 100 − 50 leaves 50, the level goes from 0 to 1, and the next upgrade is shown at 100.
        Assert.Equal(50, Coins);
        Assert.Equal(1, (int)ProfileService.Current.GetStorageItemContainer("storageitem/bonus/Carnival").Amount);
        Assert.Equal(duration + 1, BonusService.Instance.Manager.GetBonusDuration(BonusType.Carnival));
        Assert.Equal("100", Text(Upgrade + "UpgradeButton/PriceLabel"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CoinPackAddsItsCoinsOnceWhenPaidAndNothingWhenNot()
    {
        MapAfterTheTutorial(0);
        OpenTheShop("CoinsTab");
        Assert.Equal("300", Text(Page + "CoinsPage/Item(Clone)/Packs/Pack(Clone)/AmountLabel"));

        // Without PayForTests the purchase goes nowhere: no spinner, no popup, no queued reward,
        // and coins stay at 0.
        Player.Execute("click " + CoinPack);
        Player.Execute("wait 1");
        Assert.False(IsShown("SpinnerWindow"));
        Assert.False(IsShown("RewardPopupWindow"));
        Assert.Equal(0, Coins);
        Assert.Empty(ProfileService.Current.RewardsQueue);

        // The finally block clears the flag even when Until fails, so later purchases are not paid
        // by accident.
        GoogleIAB.PayForTests = true;
        try
        {
            Player.Execute("click " + CoinPack);
            Until(() => IsShown("RewardPopupWindow"), 1);
        }
        finally
        {
            GoogleIAB.PayForTests = false;
        }
        Assert.False(IsShown("SpinnerWindow"));
        Assert.Equal("You got 300 coins!", Text(Reward + "MessageLabel"));
        Player.Execute("click " + Reward + "ClaimButton");
        Player.Execute("wait 3");
        Assert.Equal(300, Coins);
        // Paid coins are counted as bought; coins from the video pack below are counted as earned
        // instead.
        Assert.Equal(300, (int)ProfileService.Current.CurrentCashes[Currency.Coins].BoughtAmount);
        Assert.Empty(ProfileService.Current.RewardsQueue);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FreeVideoPackInTheShopAddsItsCoinsThroughTheRewardPopup()
    {
        MapAfterTheTutorial(0);
        OpenTheShop("CoinsTab");
        const string watch = "UIManager/ShopWindow/Canvas/ScrollView/Content/CoinsPage/Item(Clone)/Packs/Pack(Clone)/FreeView/WatchAdButton";
        Assert.Equal("Free", Text(watch + "/Label"));

        Player.Execute("click " + watch);
        // The wait allows the agent's video length plus one second before giving up.
        Until(() => IsShown("RewardPopupWindow"), Supersonic.SupersonicAgent.VideoSeconds + 1);
        Assert.Equal("You got 25 coins!", Text(Reward + "MessageLabel"));
        Player.Execute("click " + Reward + "ClaimButton");
        Assert.Equal(25, Coins);
        Assert.Equal(25, (int)ProfileService.Current.CurrentCashes[Currency.Coins].EarnedAmount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LoginBonusIsCollectedByEitherButtonOfTheRewardPopup()
    {
        MapAfterTheTutorial(0);
        Player.Execute("click UIManager/CityWindow/Top/KongButton");
        Until(() => IsShown("RewardPopupWindow"), 1);
        Assert.Equal("You got 100 coins!", Text(Reward + "MessageLabel"));

        // CloseButton rather than ClaimButton is used here, and it still credits the 100 coins and
        // empties the queue.
        Player.Execute("click " + Reward + "CloseButton");
        Player.Execute("wait 2");
        Assert.Equal(100, Coins);
        Assert.False(IsShown("RewardPopupWindow"));
        Assert.Empty(ProfileService.Current.RewardsQueue);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TooFewCoinsForThePriceBuysNothingAndTheNoticeOpensTheCoinsTab()
    {
        // 49 coins is one short of the 50 upgrade price, so the upgrade level must stay at 0.
        MapAfterTheTutorial(49);
        OpenTheShop("UpgradesTab");
        Player.Execute("click " + Upgrade + "UpgradeButton");
        Assert.True(IsShown("PopupWindow"));
        Assert.Equal(0, (int)ProfileService.Current.GetStorageItemContainer("storageitem/bonus/Carnival").Amount);
        Player.Execute("click UIManager/PopupWindow/View/NoButton");

        // The medkit pack costs 60, so it is also unaffordable and shows the same notice instead
        // of a reward.
        Player.Execute("click " + Shop + "Canvas/Tabs/ItemsTab");
        Player.Execute("click " + MedkitPack);
        Assert.True(IsShown("PopupWindow"));
        Assert.Equal("You need more coins. Open the shop?", Text("UIManager/PopupWindow/View/MessageLabel"));
        Assert.False(IsShown("RewardPopupWindow"));
        Assert.Empty(ProfileService.Current.RewardsQueue);

        // Choosing Yes switches to the coins tab and spends nothing, so the balance stays at 49.
        Player.Execute("click UIManager/PopupWindow/View/YesButton");
        Assert.True(Engine.FindByPath(Shop + "Canvas/Tabs/CoinsTab").GetComponent<Toggle>().isOn);
        Assert.NotNull(Engine.FindByPath(Page + "CoinsPage"));
        Assert.Equal(49, Coins);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UnclaimedRewardIsKeptAcrossARestartAndShownAgain()
    {
        MapAfterTheTutorial(60);
        int medkits = Medkits;
        OpenTheShop("ItemsTab");
        Player.Execute("click " + MedkitPack);
        Assert.True(IsShown("RewardPopupWindow"));

        // The game is quit and restarted before the claim, so the popup can only reappear if the
        // reward was kept.
        Player.Execute("quit");
        Start();
        Assert.True(IsShown("RewardPopupWindow"));
        Assert.Equal("You got 3 medkits!", Text(Reward + "MessageLabel"));
        Player.Execute("click " + Reward + "ClaimButton");
        Player.Execute("wait 2");
        Assert.Equal(medkits + 3, Medkits);
        // Coins are 0 after the restart, the same result as an immediate claim.
        Assert.Equal(0, Coins);
        Assert.False(IsShown("RewardPopupWindow"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SpecialOfferIsNotOfferedAgainTillAnOrderIsDelivered()
    {
        MapAfterTheTutorial(0);
        Assert.Equal("50", Text(Offer + "/AmountLabel"));
        Player.Execute("click " + Offer + "/WatchAdButton");
        Assert.Equal("Watch a video and get 50 coins!", Text("UIManager/InfoPopupWindow/View/MessageLabel"));
        Player.Execute("click UIManager/InfoPopupWindow/View/Button");
        // The video plays only after the info popup's button is clicked, so the timeout begins
        // there.
        Until(() => IsShown("RewardPopupWindow"), Supersonic.SupersonicAgent.VideoSeconds + 1);
        Player.Execute("click " + Reward + "ClaimButton");
        Assert.Equal(50, Coins);

        Player.Execute("quit");
        Start();
        // After the restart the offer object is inactive, so the claimed offer stays hidden.
        Assert.False(Engine.FindByPath(Offer).activeSelf);

        // The offer comes back only after a run is played, its order is claimed, and the result
        // screen returns to the city.
        StartRunAfterTheTutorial(50, 0);
        DeliverTheLastStreet();
        Player.Execute("click " + Result + "OrderStatus/View/Claim/ClaimButton");
        Player.Execute("wait 8");
        Player.Execute("click " + Result + "Controls/OkButton");
        Player.Execute("wait 6");
        Assert.True(IsShown("CityWindow"));
        Assert.True(Engine.FindByPath(Offer).activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
