/*
 * Drives the running game through text commands passed to Player.Execute, reads windows and labels
 * back through helpers inherited from PlayedGame (Text, IsShown, Logged, Until, Coins), and checks
 * the profile, timer and settings services directly. Most tests begin with MapAfterTheTutorial.
 * Whatever is set on ProfileService.Current before a "quit" command is what the following Start
 * loads, and the setup helpers rely on that. MapWithSavedCooldowns hand-writes an NSTimersData for
 * the restore rules, while DeliverWithTheCheatAndBackToTheMap plays a whole run through the config
 * cheat. Each test ends by asserting that Engine.Exceptions stayed empty.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The game's housekeeping as the player meets it: the profile window (from the level bar) with its reset
// and the developer cheats, the rate prompt, Android's back button, the local notifications, and saving
// on pause and quit with order cooldowns that keep running across a restart; then the rules beneath:
// when the rate prompt shows, and a cooldown restored from the saved TimersData.
public class HousekeepingTests : PlayedGame
{
    /// <summary>
    /// Clicking this path opens the profile window, and its LevelLabel child shows the player
    /// level.
    /// </summary>
    private const string LevelBar = "UIManager/MainPanelWindow/Panel/LevelBar/LevelBarPanelSubWindow(Clone)";
    /// <summary>
    /// These window prefixes end in a slash so that a child path can be appended directly.
    /// </summary>
    private const string Profile = "UIManager/ProfileWindow/View/";
    private const string Config = "UIManager/ConfigWindow/View/";
    private const string Popup = "UIManager/PopupWindow/View/";
    private const string RateUp = "UIManager/RateUpWindow/View/";
    /// <summary>
    /// Expected in the logged OpenURL line after Yes on the popup that follows Yes on the rate
    /// prompt.
    /// </summary>
    private const string StoreUrl = "https://play.google.com/store/apps/details?id=com.kongregate.mobile.raccoon.google";
    /// <summary>
    /// Expected in the logged OpenURL line after Yes on the popup that follows No on the rate
    /// prompt.
    /// </summary>
    private const string FeedbackUrl = "http://www.kongregate.com/forums/9268-kongregate-published-games";

    private static string TopWindow
    {
        // Tests compare this with a window name right after a click or key press, so it reflects
        // the window IWUIManager reports on top at that moment.
        get { return IWUIManager.Instance.GetTopWindow().WindowName; }
    }

    // A profile past both tutorials, started again on the map.
    private static void MapAfterTheTutorial()
    {
        // Both flags are set before the quit so that the restarted game skips both tutorials and
        // opens on the map.
        ProfileService.Current.TutorialStates["FirstLaunch"] = true;
        ProfileService.Current.TutorialStates["FirstRun"] = true;
        Player.Execute("quit");
        Start();
    }

    // The config window opened from the profile window, then the first marker's order started: the
    // config window stays shown above the run; its cheat ends the run delivered; Claim and OK.
    private static void DeliverWithTheCheatAndBackToTheMap()
    {
        // The config window is opened before the order starts, because its CompleteOrderButton is
        // used during the run that follows.
        Player.Execute("click " + LevelBar);
        Player.Execute("click " + Profile + "ConfigButton");
        StartTheFirstMarkersOrder();
        Player.Execute("wait 1");
        // A press and release on the field, after which nothing is delivered yet (the config test
        // reads CurrentStreetsAmount as 0 at this point).
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        Player.Execute("click " + Config + "CompleteOrderButton");
        Until(() => IsShown("ResultDefaultWindow"), 5);
        Player.Execute("wait 3");
        Player.Execute("click " + Result + "OrderStatus/View/Claim/ClaimButton");
        Player.Execute("wait 8");
        Player.Execute("click " + Result + "Controls/OkButton");
        Player.Execute("wait 6");
        // The helper ends back on the map, so a caller can deliver again or read ActiveOrders; the
        // rate prompt test calls it twice in a row.
        Assert.True(IsShown("MainPanelWindow"));
    }

    // The fire date of the notification scheduled with that id and text.
    private static DateTime Scheduled(string log, int id, string text)
    {
        // The prefix is escaped so that quotes and other regex characters in the text match
        // literally, and only what follows "at " is captured, up to the end of that line.
        Match match = Regex.Match(log, Regex.Escape("[Notifications] scheduled " + id + " \"Raccoon Pizza Rush\" \"" + text + "\" at ") + "(.+)");
        // The whole log is the failure message, so a missing line shows what was logged instead.
        Assert.True(match.Success, log);
        // Trim drops a trailing carriage return the capture may include; ParseExact with the
        // invariant culture rejects any other layout or separators.
        return DateTime.ParseExact(match.Groups[1].Value.Trim(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    private static double SecondsLeft(string orderUid)
    {
        // Ticks are turned into seconds by TimeSpan, so 400,000,000 ticks read as 40 seconds. A
        // uid with no timer controller gives null here, and the call on it throws.
        return TimeSpan.FromTicks(NSTimerService.Instance.Manager.GetTimerController(orderUid).GetRemainTicks()).TotalSeconds;
    }

    // Whether the pin of that order's marker shows that look (Normal or Disabled).
    private static bool PinShows(string orderUid, string look)
    {
        // Single throws unless exactly one marker holds an order with that uid, so a missing or
        // doubled marker fails the test.
        Transform marker = UnityEngine.Object.FindObjectsOfType<StageMarker>().Single(each => each.CurrentOrder != null && each.CurrentOrder.Uid == orderUid).transform;
        // Enumerating a Transform yields only its direct children, so Pin must sit right under the
        // marker and the look right under Pin.
        Transform pin = marker.Cast<Transform>().Single(child => child.name == "Pin");
        // activeInHierarchy is false if the look or any of its parents is inactive.
        return pin.Cast<Transform>().Single(child => child.name == look).gameObject.activeInHierarchy;
    }

    // A saved game past the tutorial whose first two orders' cooldowns were saved with these seconds
    // left, that many seconds before this start; their uids.
    private static string[] MapWithSavedCooldowns(int firstLeft, int firstSavedAgo, int secondLeft, int secondSavedAgo)
    {
        MapAfterTheTutorial();
        // Only the first two active orders of the restarted profile get a saved timer.
        string[] uids = ProfileService.Current.ActiveOrders.Take(2).Select(order => order.Uid).ToArray();
        var timers = new NSTimersData();
        // TimersData holds the time left as ticks, and TimersSaveTicksData holds the local clock
        // ticks of the save. For example, firstLeft 60 with firstSavedAgo 20 means 60 s were left
        // 20 s before now.
        timers.TimersData[uids[0]] = TimeSpan.FromSeconds(firstLeft).Ticks;
        timers.TimersSaveTicksData[uids[0]] = DateTime.Now.AddSeconds(-firstSavedAgo).Ticks;
        timers.TimersData[uids[1]] = TimeSpan.FromSeconds(secondLeft).Ticks;
        timers.TimersSaveTicksData[uids[1]] = DateTime.Now.AddSeconds(-secondSavedAgo).Ticks;
        // The data is assigned before the quit so that the next Start restores the timers from it.
        ProfileService.Current.TimersData = timers;
        Player.Execute("quit");
        Start();
        return uids;
    }

    [Fact]
    public void ResetInTheProfileWindowBringsANewProfileToTheMapAndTheFirstLaunchTutorialOnTheNextStart()
    {
        // Non-default level, coins and statistic go in before the restart so that the reset below
        // has something to clear.
        ProfileService.Current.CurrentPlayerLevel.CurrentLevel = 3;
        ProfileService.Current.CurrentCashes[Currency.Coins].Amount = 100;
        ProfileService.Current.Statistic.SetStat("orders.completed", 4);
        MapAfterTheTutorial();
        Player.Execute("click " + LevelBar);
        Assert.Equal("ProfileWindow", TopWindow);
        Assert.Equal("Orders delivered", Text(Profile + "Statistics/OrdersDelivered/TitleLabel"));
        Assert.Equal("4", Text(Profile + "Statistics/OrdersDelivered/AmountLabel"));

        // The reset leaves the map showing without a restart, with a fresh profile behind it.
        Player.Execute("click " + Profile + "ResetButton");
        Player.Execute("wait 6");
        Assert.True(IsShown("CityWindow") && IsShown("MainPanelWindow"));
        Assert.Equal(1, ProfileService.Current.CurrentPlayerLevel.CurrentLevel);
        Assert.Equal("1", Text(LevelBar + "/LevelLabel"));
        Assert.Equal(0, Coins);
        // With no tutorial states and only the tutorial order left, the next start shows the
        // first-launch tutorial.
        Assert.Empty(ProfileService.Current.TutorialStates);
        Assert.Equal("tutorial.order.1", Assert.Single(ProfileService.Current.ActiveOrders).Uid);

        Player.Execute("quit");
        Start();
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<TutorialController>());
        // The expected text comes from the same localization lookup the game uses, with "no text"
        // as the lookup's fallback.
        Assert.Equal(LocalizationService.Instance.Manager.GetTextByUid("message.tutorial.firstlaunch.1", "no text"), Text("FirstLaunch(Clone)/Bubble/View/Message"));
        // The completed-orders statistic itself was cleared, not only the label that showed it.
        Assert.Equal(0, ProfileService.Current.Statistic.GetStat("orders.completed"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ConfigCheatsRaiseTheLevelAndEndTheRunningOrderDelivered()
    {
        MapAfterTheTutorial();
        Player.Execute("click " + LevelBar);
        Player.Execute("click " + Profile + "ConfigButton");
        Assert.Equal("ConfigWindow", TopWindow);
        // One click from the restarted profile leaves level 2 with experience at 0.
        Player.Execute("click " + Config + "AddLevelButton");
        Assert.Equal(2, ProfileService.Current.CurrentPlayerLevel.CurrentLevel);
        Assert.Equal(0, ProfileService.Current.CurrentPlayerLevel.CurrentExp);

        StartTheFirstMarkersOrder();
        Player.Execute("wait 1");
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        // The config window stays shown over the started run, and no street has been delivered
        // yet.
        Assert.True(IsShown("ConfigWindow"));
        Assert.Equal(0, RunOrder.CurrentStreetsAmount);

        // The cheat ends the run as delivered, completes the session and counts one completed
        // order.
        Player.Execute("click " + Config + "CompleteOrderButton");
        Until(() => IsShown("ResultDefaultWindow"), 5);
        Assert.True(RunOrder.IsDelivered);
        Assert.Equal(GameSessionState.Completed, Session.ActiveSession.CurrentState);
        Assert.Equal(1, ProfileService.Current.Statistic.GetStat("orders.completed"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RatePromptAfterTheDeliveredOrdersItWaitsForAndYesLeadsToTheStoreAddress()
    {
        // With a count of 2, the prompt stays hidden after the first delivery and shows after the
        // second.
        LocalUserSettignsService.Instance.Manager.RateUpDelay = 2;
        MapAfterTheTutorial();
        DeliverWithTheCheatAndBackToTheMap();
        Assert.False(IsShown("RateUpWindow"));
        DeliverWithTheCheatAndBackToTheMap();
        Assert.Equal("RateUpWindow", TopWindow);
        Assert.Equal("Do you like Raccoon Pizza Rush?", Text(RateUp + "MessageLabel"));

        Player.Execute("click " + RateUp + "YesButton");
        Assert.Equal("Would you rate the game in the store?", Text(Popup + "MessageLabel"));
        // Logged returns what the click wrote, so the store address must be opened by this Yes.
        Assert.Contains("[Application] OpenURL " + StoreUrl, Logged("click " + Popup + "YesButton"));
        // After Yes the count becomes 1000000, so the prompt would need that many more chances to
        // show again.
        Assert.Equal(1000000, LocalUserSettignsService.Instance.Manager.RateUpDelay);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BackButtonClosesTheProfileWindowAndOnTheMapAsksToQuitWhereYesQuitsAndSaves()
    {
        MapAfterTheTutorial();
        // Escape on the map with no window above it asks whether to quit.
        Player.Execute("key Escape");
        Assert.Equal("PopupWindow", TopWindow);
        Assert.Equal("Do you really want to quit the game?", Text(Popup + "MessageLabel"));
        // A second Escape closes the question without quitting.
        Player.Execute("key Escape");
        Assert.False(IsShown("PopupWindow"));
        Assert.False(Engine.IsQuitting);

        Player.Execute("click " + LevelBar);
        // Escape in the profile window closes only that window and returns to the main panel.
        Player.Execute("key Escape");
        Assert.False(IsShown("ProfileWindow"));
        Assert.Equal("MainPanelWindow", TopWindow);

        // Coins set just before quitting are read back as 77 after Start, which shows that the
        // quit path saved the profile.
        ProfileService.Current.CurrentCashes[Currency.Coins].Amount = 77;
        Player.Execute("key Escape");
        Player.Execute("click " + Popup + "YesButton");
        Assert.True(Engine.IsQuitting);
        Start();
        Assert.Equal(77, Coins);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PauseSchedulesOrdersReadyAtTheLongestCooldownAndTheDailyOnesAndResumeClearsThem()
    {
        // Cooldowns of 60 and 40 seconds are saved just now, so orders[0] holds the longest one
        // that the "ready" notification is compared with.
        string[] orders = MapWithSavedCooldowns(60, 0, 40, 0);
        double left = SecondsLeft(orders[0]);
        // Single asserts that exactly one daily notification is configured; its value is used as a
        // delay in seconds.
        string daily = ConfigService.Instance.Manager.DailyLocalNotifications.Keys.Single();
        long dailySeconds = ConfigService.Instance.Manager.DailyLocalNotifications[daily];

        string log = Logged("pause");
        DateTime now = DateTime.Now;
        DateTime ready = Scheduled(log, 0, "New orders are waiting for you!");
        // The range runs from 2 s before to 1 s after the time left measured before the pause, to
        // allow for time passing and for the whole-second timestamp.
        Assert.InRange((ready - now).TotalSeconds, left - 2, left + 1);
        // The daily notification's id is its key's GetHashCode, computed here in the same process
        // that scheduled it.
        DateTime comeback = Scheduled(log, daily.GetHashCode(), "The city is hungry! Come back and deliver some food.");
        Assert.InRange((comeback - now).TotalSeconds, dailySeconds - 2, dailySeconds + 1);

        // Resume cancels both notifications by the same ids used to schedule them.
        log = Logged("resume");
        Assert.Contains("[Notifications] cancelled 0", log);
        Assert.Contains("[Notifications] cancelled " + daily.GetHashCode(), log);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PauseSavesAndAnOrderCoolingDownKeepsItsTimeLeftAtTheNextStartThenGetsReady()
    {
        MapAfterTheTutorial();
        DeliverWithTheCheatAndBackToTheMap();
        // After one delivery exactly one order is cooling down; Single fails otherwise.
        string cooling = ProfileService.Current.ActiveOrders.Single(order => !order.IsReady()).Uid;
        // The wait takes the cooldown partway through before the pause.
        Player.Execute("wait 10");
        double left = SecondsLeft(cooling);

        // The app goes to the background and is ended there; then it starts again (8 seconds).
        Player.Execute("pause");
        Start();
        Order order = ProfileService.Current.ActiveOrders.Single(each => each.Uid == cooling);
        Assert.False(order.IsReady());
        // The range covers the restart's 8 seconds plus or minus 1; for example, 45 s left before
        // the pause gives 36 to 38.
        Assert.InRange(SecondsLeft(cooling), left - 9, left - 7);
        Assert.True(PinShows(cooling, "Disabled"));

        // The wait rounds up past what remains: 37.2 s left gives "wait 38".
        Player.Execute("wait " + Math.Ceiling(SecondsLeft(cooling) + 0.5));
        Assert.True(order.IsReady());
        // The order is ready before the pin is read; one more second passes before checking that
        // the pin switched.
        Player.Execute("wait 1");
        Assert.True(PinShows(cooling, "Normal"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RatePromptNeedsItsCountADeliveredOrderAndNoInterstitialDueAndNoLeadsToTheFeedbackAddress()
    {
        MapAfterTheTutorial();
        LocalUserSettings settings = LocalUserSettignsService.Instance.Manager;
        NSSupersonicManager ads = NSSupersonicService.Instance.Manager;
        Order order = ProfileService.Current.ActiveOrders[0];
        // The selected order is the one this test treats as delivered, by setting its streets to
        // the target.
        OrderService.Instance.Manager.SelectedOrder = order;

        settings.RateUpDelay = 1;
        order.CurrentStreetsAmount = order.TargetStreetsAmount;
        // Count 1 and a delivered order, but CurrentInterstitialDelay 0 means an interstitial is
        // due, so no prompt shows.
        ads.CurrentInterstitialDelay = 0;
        UIRateUpWindowController.TryToShowRateUpWindow();
        Assert.False(IsShown("RateUpWindow"));

        // No interstitial is due, but the order is one street short of its target, so it is not
        // delivered and no prompt shows.
        ads.CurrentInterstitialDelay = 2;
        order.CurrentStreetsAmount = order.TargetStreetsAmount - 1;
        UIRateUpWindowController.TryToShowRateUpWindow();
        Assert.False(IsShown("RateUpWindow"));

        // With count 2 and both conditions met, the first call still shows nothing and the second
        // shows the prompt.
        settings.RateUpDelay = 2;
        order.CurrentStreetsAmount = order.TargetStreetsAmount;
        UIRateUpWindowController.TryToShowRateUpWindow();
        Assert.False(IsShown("RateUpWindow"));
        UIRateUpWindowController.TryToShowRateUpWindow();
        Assert.True(IsShown("RateUpWindow"));
        // Showing the prompt sets the count to 10, and No below raises it to 15.
        Assert.Equal(10, settings.RateUpDelay);

        Player.Execute("click " + RateUp + "NoButton");
        Assert.Equal(15, settings.RateUpDelay);
        Assert.Equal("Tell us how we can make the game better.", Text(Popup + "MessageLabel"));
        Assert.Contains("[Application] OpenURL " + FeedbackUrl, Logged("click " + Popup + "YesButton"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CooldownRestoredFromTimersDataLosesTheTimeTheGameWasAwayAndOneThatRanOutIsReady()
    {
        // The first timer was saved with 60 s left 20 s ago. The second was saved with 30 s left
        // 40 s ago, so it ran out 10 s before this start.
        string[] orders = MapWithSavedCooldowns(60, 20, 30, 40);
        string first = orders[0];
        string second = orders[1];

        // 60 seconds left less the 20 away, less the start's 8 seconds since.
        Assert.InRange(SecondsLeft(first), 60 - 20 - 8 - 1, 60 - 20 - 8 + 1);
        // The first order is still cooling, so its pin shows Disabled.
        Assert.True(PinShows(first, "Disabled"));
        // The expired cooldown has no timer controller, its pin is Normal, and it is dropped from
        // the saved TimersData.
        Assert.Null(NSTimerService.Instance.Manager.GetTimerController(second));
        Assert.True(PinShows(second, "Normal"));
        Assert.DoesNotContain(second, ProfileService.Current.TimersData.TimersData.Keys);
        Assert.Empty(Engine.Exceptions);
    }
}
