/*
 * These facts drive the heroes window and the missions panels by clicking object paths, then read
 * the results back from the labels, the active views, the coins and the profile. Profile values
 * are mostly set before a helper starts the game again, so they are what the map loads. HeroState
 * and Title turn the heroes window into strings to compare. The mission facts share
 * StopTheFifteenthTimeAndPause, which leaves a run paused with the third mission done, and claim
 * that mission either from the map's missions tab or from the pause window.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The heroes department (browse, select, hire) and the missions (done in a run, claimed in the
// missions window, replaced by the next one), as the player reaches them from the bottom bar.
public class HeroesAndMissionsTests : PlayedGame
{
    private const string Heroes = "UIManager/HeroesDepartmentWindow/View/";
    /// <summary>
    /// The hire button is an instanced sub-window under HireButton, so clicks and its price label
    /// go through that (Clone) child.
    /// </summary>
    private const string HireButton = Heroes + "HireButton/PurchaseButtonSubWindow(Clone)";
    private const string VeganUid = "storageitem/units/Vegan";
    private const string ThirdMission = "UIManager/MissionsWindow/View/Missions/Mission3/MissionPanelSubWindow(Clone)/View/";

    // A profile past both tutorials, at this level with these coins, started again on the map.
    private static void MapAfterTheTutorial(int level, int coins)
    {
        // The level is written to the current profile before the restart, so the map and the
        // heroes window load with it.
        ProfileService.Current.CurrentPlayerLevel.CurrentLevel = level;
        MapAfterTheTutorial(coins);
    }

    // Which of the four views of the shown hero is on: SelectButton (owned), Selected (owned and
    // running), HireButton (can be bought) or LevelLock (above the profile's level).
    private static string HeroState()
    {
        // Views that are on are joined with commas. Two active views would give
        // "SelectButton,Selected", so a test expecting one name also checks that the other three
        // are off.
        return string.Join(",", new[] { "SelectButton", "Selected", "HireButton", "LevelLock" }
            .Where(name => Engine.FindByPath(Heroes + name).activeSelf));
    }

    private static string Title(UnitType unitType)
    {
        // The expected title is "title." followed by the unit item's Uid, looked up in
        // localization, so no hero's name is written into the test.
        string uid = UnitsService.Instance.Manager.GetUnitsItemByType(unitType).Uid;
        return LocalizationService.Instance.Manager.GetTextByUid("title." + uid, "no text");
    }

    [Fact]
    public void BrowsingShowsEachHerosStateAndSelectingAnOwnedHeroMakesItTheRunner()
    {
        // The Vegan is stored before the restart, so it browses as owned. The Ninja, not owned at
        // level 2, shows its lock as 2/3.
        ProfileService.Current.AddStorageItem(VeganUid, 1);
        MapAfterTheTutorial(2, 0);

        // The window opens on the current runner, the Raccoon; NextButton then goes to the Vegan
        // and then the Ninja.
        Player.Execute("click UIManager/CityWindow/Unit");
        Assert.Equal(Title(UnitType.Raccoon), Text(Heroes + "TitleLabel"));
        Assert.Equal("Selected", HeroState());
        Player.Execute("click " + Heroes + "NextButton");
        Assert.Equal(Title(UnitType.Vegan), Text(Heroes + "TitleLabel"));
        Assert.Equal("SelectButton", HeroState());
        Player.Execute("click " + Heroes + "NextButton");
        Assert.Equal(Title(UnitType.Ninja), Text(Heroes + "TitleLabel"));
        Assert.Equal("LevelLock", HeroState());
        Assert.Equal("2/3", Text(Heroes + "LevelLock/ProgressBar/ValueLabel"));

        // PreviousButton goes back to the Vegan before selecting it. A second later the window has
        // closed and the profile's selected unit is the Vegan.
        Player.Execute("click " + Heroes + "PreviousButton");
        Player.Execute("click " + Heroes + "SelectButton");
        Player.Execute("wait 1");
        Assert.Equal(UnitType.Vegan, ProfileService.Current.SelectedUnit);
        Assert.False(IsShown("HeroesDepartmentWindow"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HiringTheVeganTakesItsPriceSelectsItAndTheNextRunUsesIt()
    {
        // 500 coins less the 300 price shown on the button leaves the 200 checked after the hire.
        MapAfterTheTutorial(2, 500);
        Player.Execute("click UIManager/MainPanelWindow/Panel/Tabs/HeroesTab");
        Player.Execute("click " + Heroes + "NextButton");
        Player.Execute("wait 0.5");
        Assert.Equal("HireButton", HeroState());
        Assert.Equal("300", Text(HireButton + "/PriceLabel"));
        Assert.True(Engine.FindByPath(Heroes + "Bubble").activeSelf);

        Player.Execute("click " + HireButton);
        Assert.Equal(200, Coins);
        Assert.True(ProfileService.Current.PurchasedStorageItems.ContainsKey(VeganUid));
        Assert.Equal(UnitType.Vegan, ProfileService.Current.SelectedUnit);

        Player.Execute("wait 1");
        // The run started from the first marker's order uses the hero just hired.
        StartTheFirstMarkersOrder();
        Assert.Equal(UnitType.Vegan, Hero.CurrentUnitType);
        Assert.Empty(Engine.Exceptions);
    }

    // ShopManager compares the coins with the price before its discount and takes the discounted one.
    [Fact]
    public void AHireWantsTheCoinsOfTheFullPriceAndTakesTheDiscountedOne()
    {
        MapAfterTheTutorial(2, 250);
        // With a discount of 100 the hire compares the full 300 with 250 coins and is refused. At
        // 300 coins it goes through and takes 200, leaving 100.
        ShopService.Instance.Manager.GetShopItemByPurchaseableItemUid(VeganUid).CurrentPrice.Discount = 100;
        Player.Execute("click UIManager/MainPanelWindow/Panel/Tabs/HeroesTab");
        Player.Execute("click " + Heroes + "NextButton");

        Player.Execute("click " + HireButton);
        Assert.True(IsShown("PopupWindow"));
        Assert.Equal("You need more coins. Open the shop?", Text("UIManager/PopupWindow/View/MessageLabel"));
        Assert.Equal(250, Coins);
        Assert.False(ProfileService.Current.PurchasedStorageItems.ContainsKey(VeganUid));
        // NoButton declines the offer to open the shop, leaving coins and purchases unchanged.
        Player.Execute("click UIManager/PopupWindow/View/NoButton");

        ProfileService.Current.CurrentCashes[Currency.Coins].Amount = 300;
        Player.Execute("click " + HireButton);
        Assert.Equal(100, Coins);
        Assert.True(ProfileService.Current.PurchasedStorageItems.ContainsKey(VeganUid));
        Assert.Empty(Engine.Exceptions);
    }

    // A run in which the hero stops for the fifteenth time (the third mission done), then paused.
    private static void StopTheFifteenthTimeAndPause()
    {
        // The stored progress of 14 plus the stop made in this run reaches 15, the third mission's
        // target.
        ProfileService.Current.MissionsProgress.Progress["mission.fifteenStops"] = 14;
        StartRunAfterTheTutorial(10, 0);
        Player.Execute("wait 2");
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        Player.Execute("wait 1");
        Player.Execute("down " + Field);
        Player.Execute("wait 1");
        Player.Execute("up " + Field);
        // The run is left paused with the pause window up for the caller to act on.
        Player.Execute("click UIManager/GameFieldWindow/Top/PauseButton");
    }

    [Fact]
    public void AMissionDoneInARunIsClaimedInTheMissionsWindowAndTheNextOneStaysInItsPlace()
    {
        StopTheFifteenthTimeAndPause();
        // Home and then Yes leave the run; the six-second wait lets the map come back before the
        // missions tab is clicked.
        Player.Execute("click UIManager/PauseWindow/View/HomeButton");
        Player.Execute("click UIManager/PopupWindow/View/YesButton");
        Player.Execute("wait 6");

        Player.Execute("click UIManager/MainPanelWindow/Panel/Tabs/MissionsTab");
        Assert.Equal("15/15", Text(ThirdMission + "ProgressLabel"));
        Assert.True(Engine.FindByPath(ThirdMission + "Claim").activeSelf);
        int coins = Coins;
        Player.Execute("click " + ThirdMission + "Claim/ClaimButton");
        Player.Execute("wait 4");
        // The claim pays 60 coins. The mission's progress then reads -1, and the third slot shows
        // the next mission without a claim.
        Assert.Equal(coins + 60, Coins);
        Assert.Equal(-1, ProfileService.Current.MissionsProgress.GetProgress("mission.fifteenStops"));
        string next = LocalizationService.Instance.Manager.GetTextByUid("mission.enterpreneur", "no text");
        Assert.Equal(next, Text(ThirdMission + "TitleLabel"));
        Assert.False(Engine.FindByPath(ThirdMission + "Claim").activeSelf);

        // After quit and Start the next mission is still in the third slot, and the
        // completed-missions stat reads 1.
        Player.Execute("quit");
        Start();
        Player.Execute("click UIManager/MainPanelWindow/Panel/Tabs/MissionsTab");
        Assert.Equal(next, Text(ThirdMission + "TitleLabel"));
        Assert.Equal(1, ProfileService.Current.Statistic.GetStat("missions.completed"));
        Assert.Empty(Engine.Exceptions);
    }

    // The pause window's bars tween while the run's clock stands; its claim pays with no exception (the
    // window has a coins panel to count on), and the next pause shows the next mission in its place.
    [Fact]
    public void AMissionDoneInARunIsClaimedInThePauseWindow()
    {
        const string paused = "UIManager/PauseWindow/View/Missions/";
        const string third = paused + "Mission3/MissionPanelSubWindow(Clone)/View/";
        // firstDay at 2 shows as 2/3 in the first slot; its bar fill is compared with 2/3 to two
        // decimal places.
        ProfileService.Current.MissionsProgress.Progress["mission.firstDay"] = 2;
        StopTheFifteenthTimeAndPause();
        Player.Execute("wait 1");
        // timeScale is 0 while the pause window shows, yet after the one-second wait the bar has
        // already reached its fill.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("2/3", Text(paused + "Mission1/MissionPanelSubWindow(Clone)/View/ProgressLabel"));
        Image bar = Engine.FindByPath(paused + "Mission1/MissionPanelSubWindow(Clone)/View/ProgressBar").GetComponentInChildren<Image>();
        Assert.Equal(2f / 3f, bar.fillAmount, 2);

        int coins = Coins;
        Player.Execute("click " + third + "Claim/ClaimButton");
        Player.Execute("wait 1");
        // Exceptions are asserted before the coins, so a failure while paying shows up as an
        // exception rather than as a wrong coin count.
        Assert.Empty(Engine.Exceptions);
        Assert.Equal(coins + 60, Coins);

        // The test waits up to five seconds for the session to leave pause, then pauses again; the
        // newly opened window must show the next mission in the third slot with its claim off.
        Player.Execute("click UIManager/PauseWindow/View/ResumeButton");
        Until(() => !Session.IsPaused, 5);
        Player.Execute("click UIManager/GameFieldWindow/Top/PauseButton");
        Assert.Equal(LocalizationService.Instance.Manager.GetTextByUid("mission.enterpreneur", "no text"), Text(third + "TitleLabel"));
        Assert.False(IsActive(third + "Claim"));
    }
}
