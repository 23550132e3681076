/*
 * Two helpers set up each test. DeliverTheTutorialOrderAndBackToTheMap replays a fixed series of
 * taps, waits and field presses through the tutorial run and returns the single order left cooling
 * down. StartAnOrderOf changes the first active order's food, restarts, and presses Start in that
 * order's popup. Tests then read the popup's order through PopupOrder, the marker looks through
 * PinShows and reward rules through Orders, and they compare orders as objects with Assert.Same.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The map's orders as the player meets them: a delivered order's next one cooling down (a rewarded video
// or the wait ends it), an order of a food no hired hero cooks (OrderAlertWindow: hire that hero, or
// replace the order at half the reward).
public class OrderTests : PlayedGame
{
    private const string Popup = "UIManager/StageInfoPopupWindow/Content/";
    private const string Alert = "UIManager/OrderAlertWindow/View/";
    private const string Marker = "StageMarker(Clone)";

    private static OrderManager Orders
    {
        get { return OrderService.Instance.Manager; }
    }

    // Whether the pin of that order's marker shows that look (Normal or Disabled).
    private static bool PinShows(Order order, string look)
    {
        // CurrentOrder is compared with ==, and Single fails unless exactly one marker matches.
        Transform marker = Object.FindObjectsOfType<StageMarker>().Single(each => each.CurrentOrder == order).transform;
        Transform pin = marker.Cast<Transform>().Single(child => child.name == "Pin");
        return pin.Cast<Transform>().Single(child => child.name == look).gameObject.activeInHierarchy;
    }

    private static Order PopupOrder
    {
        // The cast throws if the shown StageInfoPopupWindow's model is of another type.
        get { return ((UIStageInfoPopupWindowModel)IWUIManager.Instance.GetShowedWindowByName("StageInfoPopupWindow").WindowController.Model).CurrentOrder; }
    }

    // The README's first start: the tutorial order delivered, its result claimed and OK, back on the map
    // with its next order cooling down on the first marker.
    private static Order DeliverTheTutorialOrderAndBackToTheMap()
    {
        Player.Execute("tap");
        Player.Execute("tap");
        Player.Execute("wait 2");
        Player.Execute("click " + Marker);
        Player.Execute("click " + Popup + "Ready/StartButton");
        // Each "wait" command is passed through unchanged, and every other command gets the field
        // path appended, so "down" becomes "down " plus Field. The timings are fixed, and the run
        // depends on them.
        foreach (string command in new[] { "wait 8", "down", "up", "wait 8", "down", "wait 1", "up", "wait 14", "down", "wait 1", "up", "wait 9" })
        {
            Player.Execute(command.StartsWith("wait") ? command : command + " " + Field);
        }
        Player.Execute("click " + Result + "OrderStatus/View/Claim/ClaimButton");
        Player.Execute("wait 8");
        Player.Execute("click " + Result + "Controls/OkButton");
        Player.Execute("wait 6");
        // Single fails unless exactly one active order is cooling down after the tutorial
        // delivery.
        return ProfileService.Current.ActiveOrders.Single(order => !order.IsReady());
    }

    // A profile past both tutorials whose first order is of that food, then Start in that order's popup.
    private static Order StartAnOrderOf(OrderItemType food, int coins)
    {
        ProfileService.Current.TutorialStates["FirstLaunch"] = true;
        ProfileService.Current.TutorialStates["FirstRun"] = true;
        ProfileService.Current.CurrentCashes[Currency.Coins].Amount = coins;
        // Only the first active order is changed; the food assert below confirms that the clicked
        // marker opened that order.
        ProfileService.Current.ActiveOrders[0].OrderItemType = food;
        Player.Execute("quit");
        Start();
        Player.Execute("click " + Marker);
        Order order = PopupOrder;
        Assert.Equal(food, order.OrderItemType);
        Player.Execute("click " + Popup + "Ready/StartButton");
        Player.Execute("wait 1");
        return order;
    }

    [Fact]
    public void AVideoEndsTheCooldownOfTheDeliveredOrdersNextOrder()
    {
        Order cooling = DeliverTheTutorialOrderAndBackToTheMap();
        Assert.True(PinShows(cooling, "Disabled"));
        Assert.False(PinShows(cooling, "Normal"));
        // The timer reads from 0:50 to 0:59, so the cooldown has under a minute left at this
        // point.
        Assert.Matches(@"^0:5\d$", Text(Marker + "/Pin/Disabled/Timer"));

        Player.Execute("click " + Marker);
        Assert.Same(cooling, PopupOrder);
        Assert.True(IsActive(Popup + "Waiting"));
        Assert.False(IsActive(Popup + "Ready"));
        Assert.Equal("Cooking...", Text(Popup + "Waiting/Label"));
        // While the order is cooling, the ad button is interactable and highlighted.
        Assert.True(Engine.FindByPath(Popup + "Waiting/WatchAdButton").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.True(IsActive(Popup + "Waiting/WatchAdButton/Highlight"));

        Player.Execute("click " + Popup + "Waiting/WatchAdButton");
        // The popup closes within 1 of the click, but the order is not ready yet at that point; it
        // must become ready within 5.
        Until(() => !IsShown("StageInfoPopupWindow"), 1);
        Assert.False(cooling.IsReady());
        Until(() => cooling.IsReady(), 5);
        // One more second passes before the pins are read.
        Player.Execute("wait 1");
        Assert.True(PinShows(cooling, "Normal"));
        Assert.False(PinShows(cooling, "Disabled"));

        Player.Execute("click " + Marker);
        Assert.True(IsActive(Popup + "Ready/StartButton"));
        Assert.False(IsActive(Popup + "Waiting"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ACooldownEndsByItselfAfterItsTime()
    {
        Order cooling = DeliverTheTutorialOrderAndBackToTheMap();
        // For a Cooldown of 60 this waits 50, ten seconds before the cooldown should end.
        Player.Execute("wait " + (cooling.Cooldown - 10));
        Assert.False(cooling.IsReady());
        Assert.True(PinShows(cooling, "Disabled"));

        Player.Execute("wait 10");
        Assert.True(cooling.IsReady());
        Assert.True(PinShows(cooling, "Normal"));
        // Once the cooldown ends, no timer is left in the saved TimersData.
        Assert.Empty(ProfileService.Current.TimersData.TimersData);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HiringTheHeroWhoCooksTheFoodTakesHisPriceAndSelectsHimForTheOrder()
    {
        Order salad = StartAnOrderOf(OrderItemType.Salad, 500);
        Assert.True(IsShown("OrderAlertWindow"));
        Assert.False(IsShown("GameFieldWindow"));
        Assert.NotNull(Engine.FindByPath(Alert + "Unit/Item/Anchor/unit.instructor.preview(Clone)"));
        Assert.Equal("Hire me to deliver <sprite=3>!", Text(Alert + "Bubble/View/Message"));
        // The hire price is 300 against the 500 coins given to the profile.
        Assert.Equal("300", Text(Alert + "HireButton/PriceLabel"));

        Player.Execute("click " + Alert + "HireButton");
        Player.Execute("wait 1");
        Assert.False(IsShown("OrderAlertWindow"));
        // 500 minus 300 leaves 200; one Vegan unit is added and becomes the selected unit.
        Assert.Equal(200, Coins);
        Assert.Equal(1, (int)ProfileService.Current.GetStorageItemContainer("storageitem/units/Vegan").Amount);
        Assert.Equal(UnitType.Vegan, ProfileService.Current.SelectedUnit);

        Player.Execute("click " + Marker);
        Player.Execute("click " + Popup + "Ready/StartButton");
        // The next run uses the same salad order, with the hired hero's controller in play.
        Until(() => Session != null && Session.ActiveSession.CurrentState == GameSessionState.Running, 10);
        Assert.Same(salad, RunOrder);
        Assert.Equal("unit.instructor.controller", Hero.name.Replace("(Clone)", string.Empty));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WithTooFewCoinsTheHireSaysSoAndTakesNothing()
    {
        // 299 coins is one short of the 300 hire price.
        StartAnOrderOf(OrderItemType.Salad, 299);
        Player.Execute("click " + Alert + "HireButton");
        Assert.True(IsShown("PopupWindow"));
        Assert.Equal("NOT ENOUGH COINS", Text("UIManager/PopupWindow/View/TitleLabel"));
        Assert.Equal(299, Coins);
        // Nothing is hired, and the selected unit stays Raccoon.
        Assert.False(UnitsService.Instance.Manager.IsInTeam(UnitsService.Instance.Manager.GetUnitWithItemSkill(OrderItemType.Salad)));
        Assert.Equal(UnitType.Raccoon, ProfileService.Current.SelectedUnit);

        // No on the coins popup returns to the alert, which is still shown.
        Player.Execute("click UIManager/PopupWindow/View/NoButton");
        Player.Execute("wait 1");
        Assert.False(IsShown("PopupWindow"));
        Assert.True(IsShown("OrderAlertWindow"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ReplaceConfirmedPutsANewOrderTheTeamCanCookOnTheMap()
    {
        Order salad = StartAnOrderOf(OrderItemType.Salad, 0);
        Player.Execute("click " + Alert + "ReplaceButton");
        // The replace button first asks for confirmation; only Yes replaces the order.
        Assert.Equal("Nobody in your team can cook this. Replace it with an order you can deliver?", Text("UIManager/PopupWindow/View/MessageLabel"));
        Player.Execute("click UIManager/PopupWindow/View/YesButton");
        Player.Execute("wait 2");

        Assert.False(IsShown("OrderAlertWindow"));
        Assert.DoesNotContain(salad, ProfileService.Current.ActiveOrders);
        Order replaced = ProfileService.Current.ActiveOrders[0];
        // The new order is Pizza and ready at once.
        Assert.Equal(OrderItemType.Pizza, replaced.OrderItemType);
        Assert.True(replaced.IsReady());
        Region region = RegionService.Instance.Manager.GetStorageItem(replaced.RegionUid);
        // The expected reward is the full reward for the region, the first Pizza order data and
        // the new order's streets, halved and rounded by Mathf.RoundToInt: 80 gives 40, and 81
        // gives 40 because a half rounds to the even number.
        int fullReward = Orders.GetReward(region, Orders.GetOrdersDataByType(OrderItemType.Pizza)[0], replaced.TargetStreetsAmount).Amount;
        Assert.Equal(Mathf.RoundToInt(fullReward * 0.5f), replaced.Reward.Amount);
        // A marker on the map holds the new order.
        Assert.Contains(Object.FindObjectsOfType<StageMarker>(), marker => marker.CurrentOrder == replaced);

        Player.Execute("click " + Marker);
        Player.Execute("click " + Popup + "Ready/StartButton");
        Until(() => Session != null && Session.ActiveSession.CurrentState == GameSessionState.Running, 10);
        // Starting from the marker runs the replaced order.
        Assert.Same(replaced, RunOrder);
        Assert.Empty(Engine.Exceptions);
    }
}
