/*
 * Plays whole delivery runs through Player's commands and checks the order, the session, the HUD
 * and the profile afterwards. Most tests start with StartRunAfterTheTutorial, whose two arguments
 * the tests pair with the coins and experience they expect later. Those tests end the run with
 * DeliverTheLastStreet and read the result window under the Result prefix. The first test instead
 * plays the tutorial's first order by a fixed script of finger moves and waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Delivery runs played as the player plays them: Start on the map, then the finger on the game field.
public class RunTests : PlayedGame
{
    [Fact]
    public void FirstRunTutorialPlaysTheFirstOrderToItsDelivery()
    {
        // Two taps and a wait reach the map; the marker's Start button then begins the tutorial
        // order tutorial.order.1.
        Player.Execute("tap");
        Player.Execute("tap");
        Player.Execute("wait 2");
        Player.Execute("click StageMarker(Clone)");
        Player.Execute("click UIManager/StageInfoPopupWindow/Content/Ready/StartButton");
        Player.Execute("wait 8");
        Assert.NotNull(IWUIManager.Instance.GetShowedWindowByName("GameFieldWindow"));
        Assert.Equal("tutorial.order.1", RunOrder.Uid);

        // Entries starting with wait go to Player unchanged, and the rest get the field path
        // appended, so "down" becomes "down " + Field. At the end of the script the order is
        // delivered on street 6.
        foreach (string command in new[] { "down", "up", "wait 8", "down", "wait 1", "up", "wait 14", "down", "wait 1", "up", "wait 6" })
        {
            Player.Execute(command.StartsWith("wait") ? command : command + " " + Field);
        }

        Assert.True(TutorialService.Instance.Manager.IsTutorialComplete("FirstRun"));
        Assert.Equal(6, RunOrder.CurrentStreetsAmount);
        Assert.True(RunOrder.IsDelivered);
        Assert.Equal(GameSessionState.Completed, Session.ActiveSession.CurrentState);
        Assert.True(Session.ActiveSession.Coins > 0);
        Assert.Equal("20", Text(Result + "OrderStatus/View/Reward/AmountLabel"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RescuedAnimalAddsItsCoinsToTheRunAndThenToTheProfile()
    {
        StartRunAfterTheTutorial(35, 0);
        Player.Execute("wait 2");
        // A cat trophy is placed on the first lane at the hero's x and 2.5 up. Once it is taken,
        // the run's coins equal trophy.Amount, and the HUD label shows the same number.
        var spawner = (TrophySpawner)Session.ActiveStreetController.GetSpawnerByType(RoadObjectType.Trophy);
        Trophy trophy = TrophyService.Instance.Manager.GetTrophyByGroup(TrophyGroupType.Cat);
        var lane = Session.ActiveStreetController.GetRoadLineAtIndex(0).CachedTransform;
        spawner.CreateObjectAt(trophy, new Vector3(Hero.CachedTransform.position.x, 2.5f, 0f), lane);

        Until(() => Session.ActiveSession.Coins > 0, 3);
        Assert.Equal(trophy.Amount, Session.ActiveSession.Coins);
        Player.Execute("wait 0.5");
        Assert.Equal(trophy.Amount.ToString(), Text("UIManager/GameFieldWindow/Top/Coins/CoinsLabel"));

        DeliverTheLastStreet();
        // Delivery adds the run's coins to the 35 the profile started with.
        Assert.Equal(35 + trophy.Amount, Coins);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClaimAddsTheRewardTipsAndExperienceToTheProfile()
    {
        Order order = StartRunAfterTheTutorial(35, 0);
        DeliverTheLastStreet();
        // The reward comes from OrderService and the tips from the order. Claim adds both to the
        // 35 starting coins and sets experience from 0 to the order's target, with no level-up
        // window.
        int reward = OrderService.Instance.Manager.GetResultRewardAmount(order);
        Assert.Equal(reward.ToString(), Text(Result + "OrderStatus/View/Reward/AmountLabel"));
        Assert.Equal(order.GetTargetTips().ToString(), Text(Result + "OrderStatus/View/Tips/AmountLabel"));

        Player.Execute("click " + Result + "OrderStatus/View/Claim/ClaimButton");
        Player.Execute("wait 8");
        Assert.Equal(35 + reward + order.GetTargetTips(), Coins);
        Assert.Equal(order.GetTargetExp(), ProfileService.Current.CurrentPlayerLevel.CurrentExp);
        Assert.Equal((35 + reward + order.GetTargetTips()).ToString(), Text(Result + "Top/CashPanel/CoinsPanelSubWindow(Clone)/AmountLabel"));
        Assert.Null(IWUIManager.Instance.GetShowedWindowByName("LevelUpWindow"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelUpGivesItsCoinsAndShowsTheUnlockedHero()
    {
        // Starting from 240 experience, the claim reaches level 2. That adds 100 coins on top of
        // reward and tips and shows the Vegan hero unlocked at that level, named by its localized
        // title.<uid> text.
        Order order = StartRunAfterTheTutorial(0, 240);
        DeliverTheLastStreet();
        int reward = OrderService.Instance.Manager.GetResultRewardAmount(order) + order.GetTargetTips();
        Player.Execute("click " + Result + "OrderStatus/View/Claim/ClaimButton");
        Player.Execute("wait 10");

        Assert.NotNull(IWUIManager.Instance.GetShowedWindowByName("LevelUpWindow"));
        Assert.Equal(2, ProfileService.Current.CurrentPlayerLevel.CurrentLevel);
        Assert.Equal(reward + 100, Coins);
        UnitStorageItem unlocked = UnitsService.Instance.Manager.GetUnitUnlockedAtLevel(2);
        Assert.Equal(UnitType.Vegan, unlocked.CurrentUnitType);
        Assert.Equal(LocalizationService.Instance.Manager.GetTextByUid("title." + unlocked.Uid, "no text"), Text("UIManager/LevelUpWindow/View/Unlock/HeroNameLabel"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HoldingStopsTheHeroAndChargesItsEnergyAndAFullChargeRunsByItself()
    {
        StartRunAfterTheTutorial(0, 0);
        Player.Execute("wait 2");
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        // After one tap the hero runs, and firstSpeed > 0 is kept as the reference speed.
        Player.Execute("wait 0.2");
        float firstSpeed = Hero.CachedRigidbody2D.velocity.x;
        Assert.True(firstSpeed > 0f);

        // Holding stops the hero and builds energy past 1.5 in 0.2 seconds; releasing then
        // launches it faster than firstSpeed.
        Player.Execute("down " + Field);
        Player.Execute("wait 0.2");
        Assert.Equal(0f, Hero.CachedRigidbody2D.velocity.x);
        Assert.True(Hero.CurrentUnit.Energy > 1.5f);
        Player.Execute("up " + Field);
        Player.Execute("wait 0.1");
        Assert.True(Hero.CachedRigidbody2D.velocity.x > firstSpeed);

        // Held long enough, the hero sets off by itself once energy is nearly full. It runs at
        // more than three times firstSpeed while the energy drains.
        Player.Execute("down " + Field);
        Until(() => Hero.CachedRigidbody2D.velocity.x > 0f, 2);
        Assert.True(Hero.CurrentUnit.Energy > Hero.CurrentUnit.MaxEnergy - 0.1f);
        Player.Execute("wait 0.1");
        Assert.True(Hero.CachedRigidbody2D.velocity.x > 3f * firstSpeed);
        Assert.True(Hero.CurrentUnit.Energy < Hero.CurrentUnit.MaxEnergy - 0.2f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CarHitHurtsTheHeroShowsOuchAndSparesItTillTheNextStreet()
    {
        StartRunAfterTheTutorial(0, 0);
        Player.Execute("wait 2");
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        // The hero is stopped on the first lane and a taxi is forced onto it, with the same setup
        // as the revive tests' hit.
        RoadLineController lane = Session.ActiveStreetController.GetRoadLineAtIndex(0);
        Until(() => Hero.CachedTransform.position.x >= lane.CachedTransform.position.x, 3);
        Player.Execute("down " + Field);
        var traffic = (TrafficSpawner)Session.ActiveStreetController.GetSpawnerByType(RoadObjectType.Car);
        Car taxi = CarService.Instance.Manager.GetCarByUid("storageitem/cars/taxi");
        traffic.ForceSpawCar(taxi, lane, new RoadObject { MaxSpeed = 20, Speed = 20, ObjectType = 1, Acceleration = 10 });

        int street = RunOrder.CurrentStreetsAmount;
        // The hit leaves health at 30 or 40, makes the hero invulnerable, shows Ouch! and keeps
        // the hero in Run.
        Until(() => Hero.CurrentUnit.Health < 100, 1);
        Assert.Contains(Hero.CurrentUnit.Health, new[] { 30, 40 });
        Assert.True(Hero.CurrentUnit.IsInvulnerable);
        Assert.Equal("Ouch!", Text("UIManager/GameFieldWindow/Ouch/View/MessageLabel"));
        Assert.Equal("Run", Hero.CurrentStateMachine.enabledState.stateName);

        // Invulnerability ends once the next street begins.
        Player.Execute("up " + Field);
        Until(() => RunOrder.CurrentStreetsAmount > street, 5);
        Assert.False(Hero.CurrentUnit.IsInvulnerable);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DeliveredOrderIsReplacedOnTheMapByOneCoolingDown()
    {
        Order order = StartRunAfterTheTutorial(0, 0);
        DeliverTheLastStreet();
        Player.Execute("click " + Result + "OrderStatus/View/Claim/ClaimButton");
        Player.Execute("wait 8");
        // After Claim and Ok the game returns to the map. There the delivered order is gone, each
        // active order has a marker, and exactly one active order is not ready.
        Player.Execute("click " + Result + "Controls/OkButton");
        Player.Execute("wait 6");

        Assert.NotNull(IWUIManager.Instance.GetShowedWindowByName("CityWindow"));
        Assert.NotNull(IWUIManager.Instance.GetShowedWindowByName("MainPanelWindow"));
        Assert.DoesNotContain(ProfileService.Current.ActiveOrders, active => active.Uid == order.Uid);
        StageMarker[] markers = UnityEngine.Object.FindObjectsOfType<StageMarker>().Where(marker => marker.CurrentOrder != null).ToArray();
        Assert.Equal(ProfileService.Current.ActiveOrders.Count, markers.Length);
        Assert.Single(ProfileService.Current.ActiveOrders, active => !active.IsReady());
        Assert.Empty(Engine.Exceptions);
    }
}
