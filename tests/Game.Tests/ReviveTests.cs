/*
 * Knocks the hero out in a run and checks each way on from there: paying medkits, a rewarded
 * video, or giving up into the failed result with its Retry and Cancel. KnockOut builds the
 * knock-out from two forced taxi hits on the first lane, one street apart. GiveUpAndSeeTheResult
 * turns a single input into the failed result window. Medkit and Medkits read the medkit's uid and
 * the stored amount, which the tests compare before and after each revive.
 */
using UnityEngine;
using Xunit;

// A knock-out in a run and what follows: the ambulance and the revive window, a revive with medkits or by
// a rewarded video, giving up (the timer, Home, the back button) and the failed result's Retry and Cancel.
public class ReviveTests : PlayedGame
{
    /// <summary>
    /// Scene path prefix of the revive window's controls.
    /// </summary>
    private const string Revive = "UIManager/ReviveInGameWindow/";

    /// <summary>
    /// Uid of the medkit item, looked up by its type on every read.
    /// </summary>
    private static string Medkit
    {
        get { return ConsumableItemsService.Instance.Manager.GetItemByType(ConsumableItemType.Medkit).Uid; }
    }

    /// <summary>
    /// Medkits in the profile's storage. The revive tests expect 5 before any revive.
    /// </summary>
    private static int Medkits
    {
        get { return ProfileService.Current.GetStorageItemContainer(Medkit).Amount; }
    }

    // The hero, stopped on the first lane, is hit by a taxi forced onto that lane.
    private static void HitOnTheFirstLane()
    {
        // Waits until the hero's x reaches the lane's x, then holds the finger down so the hero
        // stops on the lane.
        RoadLineController lane = Session.ActiveStreetController.GetRoadLineAtIndex(0);
        Until(() => Hero.CachedTransform.position.x >= lane.CachedTransform.position.x, 5);
        Player.Execute("down " + Field);
        var traffic = (TrafficSpawner)Session.ActiveStreetController.GetSpawnerByType(RoadObjectType.Car);
        Car taxi = CarService.Instance.Manager.GetCarByUid("storageitem/cars/taxi");
        // The RoadObject gives the forced taxi speed and max speed of 20 and acceleration of 10,
        // so the hit follows soon after the spawn.
        traffic.ForceSpawCar(taxi, lane, new RoadObject { MaxSpeed = 20, Speed = 20, ObjectType = 1, Acceleration = 10 });
    }

    // Two hits a street apart (the first spares the hero till the next street): the knock-out, then the
    // ambulance and the revive window.
    private static void KnockOut()
    {
        Player.Execute("wait 2");
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        HitOnTheFirstLane();
        // The first hit shows as health below 100, but the hero is still alive.
        Until(() => Hero.CurrentUnit.Health < 100, 2);
        // Releasing lets the hero go on. The next street must begin before the second hit, because
        // the first hit spares the hero until then.
        int street = RunOrder.CurrentStreetsAmount;
        Player.Execute("up " + Field);
        Until(() => RunOrder.CurrentStreetsAmount > street, 5);
        HitOnTheFirstLane();
        // The second hit kills. Releasing afterwards and polling with a limit of 10 lets the
        // revive window open.
        Until(() => Hero.CurrentUnit.IsDead, 2);
        Player.Execute("up " + Field);
        Until(() => IsShown("ReviveInGameWindow"), 10);
    }

    /// <summary>
    /// Runs the give-up input (a wait, a click or a key), waits for the failed result window, then
    /// waits 3 more seconds before the test reads it.
    /// </summary>
    private static void GiveUpAndSeeTheResult(string input)
    {
        Player.Execute(input);
        Until(() => IsShown("ResultDefaultWindow"), 2);
        Player.Execute("wait 3");
    }

    [Fact]
    public void MedkitReviveBringsTheHeroBackAndTheRunGoesOn()
    {
        StartRunAfterTheTutorial(0, 0);
        KnockOut();
        // At the knock-out the hero is in its Dead state and the ambulance, found by scene path,
        // is in Come. The first revive costs one of the five medkits.
        Assert.Equal("Dead", Hero.CurrentStateMachine.enabledState.stateName);
        GameObject ambulance = Engine.FindByPath("StreetController(Clone)/car.ambulance.controller(Clone)");
        Assert.True(ambulance.activeInHierarchy);
        Assert.Equal("Come", ambulance.GetComponent<RoadObjectController>().CurrentStateMachine.enabledState.stateName);
        Assert.Equal("5", Text(Revive + "Controls/Medkits/AmountLabel"));
        Assert.Equal("x1", Text(Revive + "Controls/ReviveButton/CostLabel"));

        // The revive closes the window, takes one medkit and restores 100 health. Three seconds
        // later the ambulance is gone and the health bar is full.
        Player.Execute("click " + Revive + "Controls/ReviveButton");
        Until(() => !IsShown("ReviveInGameWindow"), 1);
        Assert.Equal(4, Medkits);
        Assert.Equal(100, Hero.CurrentUnit.Health);
        Player.Execute("wait 3");
        Assert.False(ambulance.activeInHierarchy);
        Assert.Equal(1f, Engine.FindByPath("UIManager/GameFieldWindow/Health/Bar/fillImage").GetComponent<UnityEngine.UI.Image>().fillAmount);

        // A tap must advance the street count again, showing the run goes on.
        int street = RunOrder.CurrentStreetsAmount;
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        Until(() => RunOrder.CurrentStreetsAmount > street, 5);
        Assert.Equal(GameSessionState.Running, Session.ActiveSession.CurrentState);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RewardedVideoRevivesTheHeroWithoutMedkits()
    {
        StartRunAfterTheTutorial(0, 0);
        KnockOut();
        // The free-revive button must be clickable a moment after the window opens.
        Player.Execute("wait 0.1");
        Assert.True(Engine.FindByPath(Revive + "Controls/FreeReviveButton").GetComponent<UnityEngine.UI.Button>().interactable);

        // The window is still open one second into the video and closes within VideoSeconds. The
        // hero is then revived with no medkit spent and RevivesAmount still 0.
        Player.Execute("click " + Revive + "Controls/FreeReviveButton");
        Player.Execute("wait 1");
        Assert.True(IsShown("ReviveInGameWindow"));
        Until(() => !IsShown("ReviveInGameWindow"), Supersonic.SupersonicAgent.VideoSeconds);
        Assert.Equal(5, Medkits);
        Assert.Equal(0, Session.ActiveSession.RevivesAmount);
        Assert.Equal(100, Hero.CurrentUnit.Health);
        Assert.Equal(GameSessionState.Running, Session.ActiveSession.CurrentState);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TimerRunningOutShowsTheFailedResultWithTheSadCustomer()
    {
        StartRunAfterTheTutorial(0, 0);
        KnockOut();
        // Half a second before ReviveTime runs out the window is still shown. The one-second wait
        // passed to GiveUpAndSeeTheResult lets the timer expire.
        Player.Execute("wait " + (ConfigService.Instance.Manager.ReviveTime - 0.5f));
        Assert.True(IsShown("ReviveInGameWindow"));
        GiveUpAndSeeTheResult("wait 1");

        Assert.False(RunOrder.IsDelivered);
        // The failed result shows the customer in its Sad state and offers Retry and Cancel but no
        // Ok. Since nothing was paid, the medkits stay at 5.
        Assert.Equal("Order failed", Text(Result + "OrderStatus/View/TitleLabel"));
        var customer = Engine.FindByPath(Result + "OrderStatus/View/Customer/View").GetComponentInChildren<CustomerController>();
        Assert.Equal("Sad", customer.CurrentStateMachine.enabledState.stateName);
        Assert.True(Engine.FindByPath(Result + "Controls/RetryButton").activeSelf);
        Assert.True(Engine.FindByPath(Result + "Controls/CancelButton").activeSelf);
        Assert.False(Engine.FindByPath(Result + "Controls/OkButton").activeSelf);
        Assert.Equal(5, Medkits);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HomeThenRetryOnTheFailedResultRestartsTheOrderFromStreetZero()
    {
        Order order = StartRunAfterTheTutorial(0, 0);
        KnockOut();
        // Home in the revive window gives up just as the timer does.
        GiveUpAndSeeTheResult("click " + Revive + "Controls/HomeButton");

        // Retry reuses the same Order from street zero with a living hero.
        Player.Execute("click " + Result + "Controls/RetryButton");
        Until(() => Session.ActiveSession.CurrentState == GameSessionState.Running, 5);
        Assert.Same(order, RunOrder);
        Assert.Equal(0, RunOrder.CurrentStreetsAmount);
        Assert.True(IsShown("GameFieldWindow"));
        Assert.False(Hero.CurrentUnit.IsDead);

        Player.Execute("wait 2");
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        Until(() => RunOrder.CurrentStreetsAmount > 0, 5);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BackButtonThenCancelOnTheFailedResultGoesBackToTheMap()
    {
        Order order = StartRunAfterTheTutorial(0, 0);
        KnockOut();
        // The back button gives up as well.
        GiveUpAndSeeTheResult("key Escape");

        Player.Execute("click " + Result + "Controls/CancelButton");
        Player.Execute("wait 6");
        Assert.True(IsShown("CityWindow"));
        Assert.True(IsShown("MainPanelWindow"));
        // After Cancel the session manager is null and the abandoned order is gone from
        // ActiveOrders.
        Assert.Null(GameSessionService.Instance.Manager);
        Assert.DoesNotContain(ProfileService.Current.ActiveOrders, active => active.Uid == order.Uid);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MedkitPriceRisesWithEachReviveTillThePopupSaysTooFew()
    {
        StartRunAfterTheTutorial(0, 0);
        KnockOut();
        Player.Execute("click " + Revive + "Controls/ReviveButton");
        Until(() => !IsShown("ReviveInGameWindow"), 1);
        Assert.Equal(4, Medkits);

        KnockOut();
        // The second revive costs 3, so 4 - 3 leaves 1 medkit.
        Assert.Equal("x3", Text(Revive + "Controls/ReviveButton/CostLabel"));
        Player.Execute("click " + Revive + "Controls/ReviveButton");
        Until(() => !IsShown("ReviveInGameWindow"), 1);
        Assert.Equal(1, Medkits);

        KnockOut();
        // The third revive costs 5, more than the 1 left, so a popup offers the shop instead. No
        // brings back the revive window, with the medkits still at 1 and RevivesAmount at 2.
        Assert.Equal("x5", Text(Revive + "Controls/ReviveButton/CostLabel"));
        Player.Execute("click " + Revive + "Controls/ReviveButton");
        Assert.True(IsShown("PopupWindow"));
        Assert.Equal("You need more medkits. Open the shop?", Text("UIManager/PopupWindow/View/MessageLabel"));
        Player.Execute("click UIManager/PopupWindow/View/NoButton");
        Player.Execute("wait 1");
        Assert.True(IsShown("ReviveInGameWindow"));
        Assert.Equal(1, Medkits);
        Assert.Equal(2, Session.ActiveSession.RevivesAmount);
        Assert.Empty(Engine.Exceptions);
    }
}
