/*
 * Drives the game through text commands given to Player (waits, finger down and up on Field,
 * clicks on UI paths, key presses) and then checks the top window, the hero, the run's order and
 * the session. RunAndPause starts the hero moving and opens the pause window, and most tests build
 * on it after StartRunAfterTheTutorial. The tests for blocked pausing set up their case in other
 * ways. Every test ends by asserting that Engine recorded no exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Pausing a run (the HUD's pause button, Android's back button) and what the pause window offers:
// resume after a countdown, restart the order, or abandon it and go home.
public class PauseTests : PlayedGame
{
    /// <summary>
    /// Path prefixes for the pause window's and the confirmation popup's buttons, joined with a
    /// button name to form a click command.
    /// </summary>
    private const string Pause = "UIManager/PauseWindow/View/";
    private const string Popup = "UIManager/PopupWindow/View/";

    /// <summary>
    /// Waits 2 seconds, taps Field once (down, then up) and lets half a second pass before clicking
    /// the HUD pause button. The hero is therefore already moving when the pause comes, which the
    /// position checks below depend on.
    /// </summary>
    private static void RunAndPause()
    {
        Player.Execute("wait 2");
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        Player.Execute("wait 0.5");
        Player.Execute("click UIManager/GameFieldWindow/Top/PauseButton");
    }

    [Fact]
    public void PauseStopsTheRunAndResumeCountsDownThenTheRunGoesOn()
    {
        StartRunAfterTheTutorial(0, 0);
        RunAndPause();
        Assert.Equal("PauseWindow", IWUIManager.Instance.GetTopWindow().WindowName);
        // Position and street count are read while paused. A 3-second wait must change neither,
        // which shows the run is frozen and not just hidden behind the window.
        float x = Hero.CachedTransform.position.x;
        int street = RunOrder.CurrentStreetsAmount;
        Player.Execute("wait 3");
        Assert.Equal(x, Hero.CachedTransform.position.x);
        Assert.Equal(street, RunOrder.CurrentStreetsAmount);

        // After Resume the countdown shows and the session stays paused with the hero still. Until
        // then polls, with a limit of 5, for the countdown to end the pause, and half a second
        // later the hero has moved on.
        Player.Execute("click " + Pause + "ResumeButton");
        Player.Execute("wait 1");
        Assert.True(Engine.FindByPath("UIManager/GameFieldWindow/Countdown").activeSelf);
        Assert.True(Session.IsPaused);
        Assert.Equal(x, Hero.CachedTransform.position.x);
        Until(() => !Session.IsPaused, 5);
        Player.Execute("wait 0.5");
        Assert.True(Hero.CachedTransform.position.x > x);
        Assert.False(Engine.FindByPath("UIManager/GameFieldWindow/Countdown").activeSelf);

        // On the running HUD, Escape acts as the back button: it opens the pause window again, and
        // the test expects Time.timeScale at 0.
        Player.Execute("key Escape");
        Assert.Equal("PauseWindow", IWUIManager.Instance.GetTopWindow().WindowName);
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RestartConfirmedStartsTheSameOrderFromStreetZero()
    {
        // The returned Order is kept so that Assert.Same can check below that the restart reuses
        // this same object.
        Order order = StartRunAfterTheTutorial(0, 0);
        RunAndPause();
        Player.Execute("click " + Pause + "ResumeButton");
        // At least one street must be done before the restart, so that the reset to street zero
        // can be seen.
        Until(() => order.CurrentStreetsAmount > 0, 10);
        Player.Execute("click UIManager/GameFieldWindow/Top/PauseButton");

        // Restart opens the confirmation popup first, and only Yes starts the order over.
        Player.Execute("click " + Pause + "RestartButton");
        Assert.Equal("PopupWindow", IWUIManager.Instance.GetTopWindow().WindowName);
        Player.Execute("click " + Popup + "YesButton");
        Until(() => Session.ActiveSession.CurrentState == GameSessionState.Running, 5);

        Assert.Same(order, RunOrder);
        Assert.Equal(0, RunOrder.CurrentStreetsAmount);
        Assert.Equal("GameFieldWindow", IWUIManager.Instance.GetTopWindow().WindowName);
        Assert.Equal(1f, Time.timeScale);
        // A fresh tap must advance the streets again, showing the restarted run is playable.
        Player.Execute("wait 1");
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        Until(() => RunOrder.CurrentStreetsAmount > 0, 10);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HomeConfirmedGoesBackToTheMapAndTheOrderIsReplacedByOneCoolingDown()
    {
        Order order = StartRunAfterTheTutorial(0, 0);
        // Every active order is ready before the run. Afterwards exactly one is not, which the
        // test name calls the replacement cooling down.
        Assert.All(ProfileService.Current.ActiveOrders, active => Assert.True(active.IsReady()));
        RunAndPause();

        Player.Execute("click " + Pause + "HomeButton");
        Player.Execute("click " + Popup + "YesButton");
        Player.Execute("wait 6");

        Assert.Null(Session);
        Assert.True(IsShown("CityWindow") && IsShown("MainPanelWindow"));
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain(ProfileService.Current.ActiveOrders, active => active.Uid == order.Uid);
        // Markers holding an order are counted against ActiveOrders, so each active order must
        // have its marker on the map.
        StageMarker[] markers = Object.FindObjectsOfType<StageMarker>().Where(marker => marker.CurrentOrder != null).ToArray();
        Assert.Equal(ProfileService.Current.ActiveOrders.Count, markers.Length);
        Assert.Single(ProfileService.Current.ActiveOrders, active => !active.IsReady());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NoPauseInTheFirstRun()
    {
        // Unlike the other tests, this one does not skip the tutorial, so the run started here is
        // the first run.
        Player.Execute("tap");
        Player.Execute("tap");
        Player.Execute("wait 2");
        StartTheFirstMarkersOrder();

        // Neither the pause button nor Escape may open the pause window in this run.
        Player.Execute("click UIManager/GameFieldWindow/Top/PauseButton");
        Player.Execute("key Escape");
        Assert.False(IsShown("PauseWindow"));
        Assert.False(Session.IsPaused);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NoPauseWhileTheReviveWindowOrAPopupIsAboveTheHud()
    {
        StartRunAfterTheTutorial(0, 0);
        Player.Execute("wait 2");
        // The revive window is shown straight through the UI manager, without a knock-out, only to
        // put a window above the HUD.
        IWUIWindow revive = IWUIManager.Instance.ShowWindow("ReviveInGameWindow");
        Player.Execute("click UIManager/GameFieldWindow/Top/PauseButton");
        Assert.False(IsShown("PauseWindow"));
        IWUIManager.Instance.CloseWindow(revive);

        // A popup with empty callbacks is shown above the HUD in the same way.
        var popup = (UIPopupWindowController)IWUIManager.Instance.ShowWindow("PopupWindow").WindowController;
        popup.ShowPopup("message", "title", () => { }, () => { });
        Player.Execute("click UIManager/GameFieldWindow/Top/PauseButton");
        Assert.False(IsShown("PauseWindow"));

        // The back button closes the popup instead; then the HUD is on top and it pauses.
        Player.Execute("key Escape");
        Assert.False(IsShown("PopupWindow"));
        Assert.False(Session.IsPaused);
        Player.Execute("key Escape");
        Assert.True(IsShown("PauseWindow"));
        Assert.Empty(Engine.Exceptions);
    }
}
