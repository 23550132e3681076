/*
 * Three facts drive the game through typed commands: tap, wait, click by object path, and quit.
 * Each then checks what the windows, the labels, the profile and the stage markers show. Two
 * helpers turn the screen into comparable values: Localized reads the expected text by key, and
 * ShownMarkers gathers the markers that are on view. Every fact ends by asserting that
 * Engine.Exceptions is empty, so anything collected there during the steps fails it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game booted as the player boots it: scene.map, then typed commands.
public class BootTests : PlayedGame
{
    /// <summary>
    /// The expected strings come from the same localization manager the game reads, so the test
    /// follows the loaded texts and writes none of its own.
    /// </summary>
    private static string Localized(string key)
    {
        return LocalizationService.Instance.Manager.GetTextByUid(key, "no text");
    }

    private static StageMarker[] ShownMarkers()
    {
        // A marker counts as shown only if it holds an order and its local scale is not zero. The
        // != uses Vector3's approximate equality, so a scale within 1e-5 of zero counts as hidden.
        return Object.FindObjectsOfType<StageMarker>().Where(m => m.CurrentOrder != null && m.CachedTransform.localScale != Vector3.zero).ToArray();
    }

    [Fact]
    public void FirstStartShowsTheTutorialThenItsOrderMarker()
    {
        // On a first start the splash is already gone, the first tutorial message is up and no
        // marker is shown yet.
        Assert.Null(IWUIManager.Instance.GetShowedWindowByName("SplashWindow"));
        Assert.Equal(Localized("message.tutorial.firstlaunch.1"), Text("FirstLaunch(Clone)/Bubble/View/Message"));
        Assert.Empty(ShownMarkers());

        // Each tap moves the first-launch bubble on by one message. After the second tap and two
        // seconds, exactly one marker, for the tutorial order, is shown.
        Player.Execute("tap");
        Assert.Equal(Localized("message.tutorial.firstlaunch.2"), Text("FirstLaunch(Clone)/Bubble/View/Message"));
        Player.Execute("tap");
        Player.Execute("wait 2");
        var marker = Assert.Single(ShownMarkers());
        Assert.Equal("tutorial.order.1", marker.CurrentOrder.Uid);

        // Clicking the marker opens the stage popup, whose labels show the order's reward of 20
        // and its 6 streets.
        Player.Execute("click StageMarker(Clone)");
        Assert.NotNull(IWUIManager.Instance.GetShowedWindowByName("StageInfoPopupWindow"));
        Assert.Equal("20", Text("UIManager/StageInfoPopupWindow/Content/RewardLabel"));
        Assert.Equal("6", Text("UIManager/StageInfoPopupWindow/Content/StreetsLabel"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StartAfterTheTutorialShowsTheCityAndKeepsItsOrders()
    {
        MapAfterTheTutorial(35);

        Assert.NotNull(IWUIManager.Instance.GetShowedWindowByName("CityWindow"));
        Assert.NotNull(IWUIManager.Instance.GetShowedWindowByName("MainPanelWindow"));
        Assert.Null(Object.FindObjectOfType<TutorialController>());
        string panel = "UIManager/MainPanelWindow/Panel/";
        Assert.Equal("35", Text(panel + "CashPanel/CoinsPanelSubWindow(Clone)/AmountLabel"));
        Assert.Equal("1", Text(panel + "LevelBar/LevelBarPanelSubWindow(Clone)/LevelLabel"));
        // The markers are compared with the profile's active orders after sorting both, since
        // FindObjectsOfType gives no fixed order.
        string[] orders = ProfileService.Current.ActiveOrders.Select(order => order.Uid).ToArray();
        Assert.Equal(2, orders.Length);
        Assert.Equal(orders.OrderBy(uid => uid), ShownMarkers().Select(marker => marker.CurrentOrder.Uid).OrderBy(uid => uid));

        // Quit then Start reloads the same save. Assert.Equal compares in sequence, so the active
        // orders must come back in the order they had.
        Player.Execute("quit");
        Start();
        Assert.Equal(orders, ProfileService.Current.ActiveOrders.Select(order => order.Uid));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClosedPopupLeavesTheShownWindowsAtOnceAndHidesAfterItsDelay()
    {
        MapAfterTheTutorial(0);
        Player.Execute("click StageMarker(Clone)");
        var marker = Object.FindObjectsOfType<StageMarker>().Single(stageMarker => stageMarker.IsSelected);
        var popup = IWUIManager.Instance.GetTopWindow();
        Assert.Equal("StageInfoPopupWindow", popup.WindowName);
        Assert.True(marker.IsSelected);

        // Closing takes the popup off the shown list and deselects the marker at once. Its object
        // stays active until the 0.3 s wait has passed.
        Player.Execute("click UIManager/StageInfoPopupWindow/Content/CloseButton");
        Assert.Null(IWUIManager.Instance.GetShowedWindowByName("StageInfoPopupWindow"));
        Assert.False(marker.IsSelected);
        Assert.True(popup.gameObject.activeSelf);
        Player.Execute("wait 0.3");
        Assert.False(popup.gameObject.activeSelf);

        // The popup is closed by name once more; after that only the city and the main panel are
        // listed as shown, compared by sorted name.
        IWUIManager.Instance.CloseWindow("StageInfoPopupWindow");
        Assert.Equal(new[] { "CityWindow", "MainPanelWindow" }, IWUIManager.Instance.ShowedWindows.Select(window => window.WindowName).OrderBy(name => name));
        // Reopening from the marker brings back the same popup instance as the top window.
        Player.Execute("click StageMarker(Clone)");
        Assert.Same(popup, IWUIManager.Instance.GetTopWindow());
        Assert.Empty(Engine.Exceptions);
    }
}
