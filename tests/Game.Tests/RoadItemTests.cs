/*
 * Spawns road things during a run through the street's own spawners and checks what the hero, the
 * HUD, the profile and the result window do with them. Active finds the first active instance of a
 * component, which is how the spawned pepper and police car are located. Stored reads an item's
 * amount from the profile so a test can compare it before and after. Pepper tests time the hero's
 * start against the pepper's position; the taxi is added to storage before the run and used from
 * the HUD.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Things on the road during a delivery run: a pepper taken on the street, the taxi that skips
// streets and the police car with its warning.
public class RoadItemTests : PlayedGame
{
    /// <summary>
    /// Storage uids of the pepper and taxi consumables, read through Stored.
    /// </summary>
    private const string Pepper = "storageitem/consumable/Pepper";
    private const string Taxi = "storageitem/consumable/Taxi";
    private const string Hud = "UIManager/GameFieldWindow/";

    /// <summary>
    /// FirstOrDefault gives null when no instance is active, which the police-car tests use both to
    /// wait for one and to assert there is none.
    /// </summary>
    private static T Active<T>() where T : Component
    {
        return Object.FindObjectsOfType<T>().FirstOrDefault(found => found.gameObject.activeInHierarchy);
    }

    private static int Stored(string uid)
    {
        return ProfileService.Current.GetStorageItemContainer(uid).Amount;
    }

    // The street's item spawner sends a pepper down a lane; the hero waits on the sidewalk.
    private static ItemContainerController SpawnPepper()
    {
        // The first active container after SpawnRandom is taken as the pepper and polled until it
        // is in Fly.
        Session.ActiveStreetController.GetComponent<ItemSpawner>().SpawnRandom();
        ItemContainerController pepper = Active<ItemContainerController>();
        Until(() => pepper.CurrentStateMachine.enabledState.stateName == "Fly", 1);
        return pepper;
    }

    [Fact]
    public void PepperTakenOnTheStreetGoesToTheProfileAndTheResult()
    {
        StartRunAfterTheTutorial(0, 0);
        Player.Execute("wait 2");
        int peppers = Stored(Pepper);
        ItemContainerController pepper = SpawnPepper();

        // Lift the finger when the hero, running from the sidewalk, meets the pepper on its lane.
        Until(() => pepper.CachedTransform.position.y - 1.4f * (pepper.CachedTransform.position.x - Hero.CachedTransform.position.x) / 5.5f < 0.3f, 20);
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        // Taking the pepper records 1 in CollectedItems, adds one to storage, hides the pepper and
        // shows 1 on the catch effect.
        Until(() => Session.ActiveSession.CollectedItems.ContainsKey(ConsumableItemType.Pepper), 3);
        Assert.Equal(1, Session.ActiveSession.CollectedItems[ConsumableItemType.Pepper]);
        Assert.Equal(peppers + 1, Stored(Pepper));
        Assert.False(pepper.gameObject.activeSelf);
        Assert.Equal("1", Text("item.catch.controller(Clone)/Amount"));

        // The delivered run's result window then lists the item with its amount of 1.
        DeliverTheLastStreet();
        Assert.True(Engine.FindByPath(Result + "OrderStatus/View/Items").activeSelf);
        Assert.Equal("1", Text(Result + "OrderStatus/View/Items/AmountLabel"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PepperNotTakenFliesPastAndIsGone()
    {
        StartRunAfterTheTutorial(0, 0);
        Player.Execute("wait 2");
        int peppers = Stored(Pepper);
        ItemContainerController pepper = SpawnPepper();

        // Left alone, the pepper leaves Fly (polled with a limit of 21) below y -13 and is then
        // deactivated; nothing is collected or stored.
        Until(() => pepper.CurrentStateMachine.enabledState.stateName != "Fly", 21);
        Assert.True(pepper.CachedTransform.position.y < -13f);
        Until(() => !pepper.gameObject.activeSelf, 2);
        Assert.Empty(Session.ActiveSession.CollectedItems);
        Assert.Equal(peppers, Stored(Pepper));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TaxiButtonTakesATaxiAndTheRideAddsThirtyStreets()
    {
        // One taxi is stored before the run, and the target is raised to 40 so that the ride's
        // streets stay inside the order.
        ProfileService.Current.AddStorageItem(Taxi, 1);
        StartRunAfterTheTutorial(0, 0);
        RunOrder.TargetStreetsAmount = 40;
        Player.Execute("wait 2");
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        // After the first tap the HUD shows the taxi button with the 1 stored.
        Assert.True(Engine.FindByPath(Hud + "Bottom/Taxi").activeSelf);
        Assert.Equal("1", Text(Hud + "Bottom/Taxi/AmountLabel"));

        // Clicking uses the taxi: the button hides, storage drops to 0 and the Taxi bonus becomes
        // active.
        Player.Execute("click " + Hud + "Bottom/Taxi");
        Assert.False(Engine.FindByPath(Hud + "Bottom/Taxi").activeSelf);
        Assert.Equal(0, Stored(Taxi));
        Assert.True(Session.IsBonusActive(BonusType.Taxi));

        // The hero crosses its street on foot and gets into the taxi there.
        Until(() => RunOrder.CurrentStreetsAmount == 1, 5);
        // While riding, the hero object is inactive. The count then jumps to 1 + 30 + 1 = 32, and
        // the HUD shows it as 32/40.
        Assert.False(Hero.gameObject.activeSelf);
        Until(() => RunOrder.CurrentStreetsAmount > 1, 1);
        Assert.Equal(1 + 30 + 1, RunOrder.CurrentStreetsAmount);
        Player.Execute("wait 1");
        Assert.Equal("32/" + RunOrder.TargetStreetsAmount, Text(Hud + "Top/OrderProgress/OrderCustomProgressSubWindow(Clone)/StreetsLabel"));

        // The taxi drops the hero at the start of the next street and drives off.
        Until(() => !Session.IsBonusActive(BonusType.Taxi), 6);
        // After the drop the hero idles within 0.5 of its start position and is not under manual
        // control.
        Assert.True(Hero.gameObject.activeSelf);
        Assert.Equal("Idle", Hero.CurrentStateMachine.enabledState.stateName);
        Assert.InRange(Hero.CachedTransform.position.x, Hero.StartPosition.x - 0.5f, Hero.StartPosition.x + 0.5f);
        Assert.False(Hero.IsManualControl);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NoTaxiButtonWithoutATaxi()
    {
        StartRunAfterTheTutorial(0, 0);
        Assert.Equal(0, Stored(Taxi));
        Player.Execute("wait 2");
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        Player.Execute("wait 0.5");
        Assert.False(Engine.FindByPath(Hud + "Bottom/Taxi").activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PoliceCarOfALongRunWarnsThenCrossesItsLane()
    {
        StartRunAfterTheTutorial(0, 0);
        // A target of 60 with 11 streets done sets up the long-run case, and ordinary car spawning
        // is paused with PauseSpawn(60).
        RunOrder.TargetStreetsAmount = 60;
        RunOrder.CurrentStreetsAmount = 11;
        Player.Execute("wait 2");
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        Session.ActiveStreetController.GetSpawnerByType(RoadObjectType.Car).PauseSpawn(60);

        // Once a police car is active, the HUD warning shows and the car's lane is blocked while
        // the car is in Waiting.
        Until(() => Active<LightingCarController>() != null, 20);
        LightingCarController car = Active<LightingCarController>();
        RoadLineController lane = car.RoadLineController;
        Assert.True(Engine.FindByPath(Hud + "LightingCarWarning").activeSelf);
        Assert.True(lane.IsBlocked);
        Assert.Equal("Waiting", car.CurrentStateMachine.enabledState.stateName);

        // Within 2.1 the car switches to Move, which unblocks the lane, and the warning hides soon
        // after.
        Until(() => car.CurrentStateMachine.enabledState.stateName == "Move", 2.1f);
        Assert.False(lane.IsBlocked);
        Until(() => !Engine.FindByPath(Hud + "LightingCarWarning").activeSelf, 1);
        float lastY = car.CachedTransform.position.y;
        // lastY keeps the car's last y while it is active, so after it is deactivated the test can
        // check it left below y -10.
        Until(() => { lastY = car.gameObject.activeSelf ? car.CachedTransform.position.y : lastY; return !car.gameObject.activeSelf; }, 3);
        Assert.True(lastY < -10f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NoPoliceCarBeforeTheEleventhStreet()
    {
        StartRunAfterTheTutorial(0, 0);
        RunOrder.TargetStreetsAmount = 60;
        // At street 10 the lighting car spawner's SpawnRandom returns false, and a second later
        // there is no police car and no warning.
        RunOrder.CurrentStreetsAmount = 10;
        Player.Execute("wait 2");

        Assert.False(Session.ActiveStreetController.GetComponent<LightingCarSpawner>().SpawnRandom());
        Player.Execute("wait 1");
        Assert.Null(Active<LightingCarController>());
        Assert.False(Engine.FindByPath(Hud + "LightingCarWarning").activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
