using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Power-ups on the street: the street's bonus spawner drops one, the running hero picks it up,
// it lasts its streets; then the rules the spawner and the duration rest on.
public class BonusTests : PlayedGame, IDisposable
{
    // The session's controller listens to the bonus events until its session stops, and the engine's
    // reset does not stop it: a run left with a power-up active would answer the next test's.
    void IDisposable.Dispose()
    {
        // Session is null when a test failed before its run began, and a session already stopped
        // is not stopped again.
        if (Session != null && !Session.IsSessionStoped)
        {
            Session.StopSession();
        }
        Dispose();
    }

    private static BonusSpawner Spawner
    {
        get { return Session.ActiveStreetController.GetComponent<BonusSpawner>(); }
    }

    private static T Active<T>(string name) where T : Component
    {
        // The first component of type T on an active object with this name, or null.
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(found => found.gameObject.activeInHierarchy && found.name == name);
    }

    private static int ContainersOnTheStreet()
    {
        return UnityEngine.Object.FindObjectsOfType<BonusContainerController>().Count(found => found.gameObject.activeInHierarchy);
    }

    // An order long enough for power-ups (the first one after the tutorial has 6 streets), the hero
    // running, and no traffic of the street's own: the cars a test needs are placed by it.
    private static void RunALongOrder()
    {
        StartRunAfterTheTutorial(0, 0);
        // Twenty streets leave room for power-ups: none is spawned with six or fewer streets left,
        // and one lasts three or four.
        RunOrder.TargetStreetsAmount = 20;
        Player.Execute("wait 2");
        // A press and release on the field sets the hero running.
        Player.Execute("down " + Field);
        Player.Execute("up " + Field);
        Player.Execute("wait 0.1");
        Session.ActiveStreetController.ChangeSpawningState(false);
    }

    // The spawner drops a power-up of that type (the others weighed 0) on a lane; the hero meets it.
    // Returns the streets crossed when it started.
    private static int PickUp(BonusType type)
    {
        foreach (BonusStorageItem item in ((BonusManager)BonusService.Instance.Manager).GetAllBonusStorageItems())
        {
            // Only the wanted type keeps any weight, so the random pick can give no other.
            item.BonusConfig.Weight = item.BonusConfig.BonusType == type ? 1f : 0f;
        }
        Spawner.SpawnRandom();
        Assert.Equal(1, ContainersOnTheStreet());
        Until(() => Session.IsBonusActive(type), 10);
        // Picking the power-up up takes its container off the street.
        Assert.Equal(0, ContainersOnTheStreet());
        Player.Execute("wait 0.1");
        // A power-up's streets are counted from this number.
        return RunOrder.CurrentStreetsAmount;
    }

    private static CarController PlaceCar(RoadLineController lane, float y, float speed)
    {
        var traffic = (TrafficSpawner)Session.ActiveStreetController.GetSpawnerByType(RoadObjectType.Car);
        Car taxi = CarService.Instance.Manager.GetCarByUid("storageitem/cars/taxi");
        // Speed equals MaxSpeed, so the car is at full speed from the start.
        CarController car = traffic.ForceSpawCar(taxi, lane, new RoadObject { MaxSpeed = speed, Speed = speed, ObjectType = 1, Acceleration = 10 });
        car.CachedTransform.position = new Vector3(lane.CachedTransform.position.x, y, 0f);
        // The route runs down the lane to y = -12.
        car.SetRoute(new Vector2(lane.CachedTransform.position.x, -12f));
        car.Stop();
        return car;
    }

    [Fact]
    public void CrosswalkStopsTheCarsForTheHeroAndTheRobotSmashesThemEachForItsStreets()
    {
        RunALongOrder();
        RoadLineController lane = Session.ActiveStreetController.GetRoadLineAtIndex(3);

        // The crossing: a car coming down the lane stops before it while the hero waits there.
        int from = PickUp(BonusType.Crosswalk);
        Assert.NotNull(Active<CoreObjectController>("crosswalk.controller(Clone)"));
        // The crossing is tried on the street after the pickup, once the hero has reached the
        // lane's x.
        Until(() => RunOrder.CurrentStreetsAmount == from + 1 && Hero.CachedTransform.position.x >= lane.CachedTransform.position.x, 10);
        // Holding the field keeps the hero at the crossing while the car comes.
        Player.Execute("down " + Field);
        // At speed 20 the car would cover its 12 units in 0.6 s, well inside the 0.8 s wait, if
        // nothing stopped it.
        CarController car = PlaceCar(lane, 12f, 20f);
        Player.Execute("wait 0.8");
        Assert.Equal("Waiting", Hero.CurrentStateMachine.enabledState.stateName);
        Assert.InRange(car.CachedTransform.position.y, 2.6f, 3.2f);
        Assert.True(car.CachedRigidbody2D.velocity.magnitude < 2f);
        // Full health shows the car never reached the hero.
        Assert.Equal(100, Hero.CurrentUnit.Health);
        Player.Execute("up " + Field);
        Until(() => !Session.IsBonusActive(BonusType.Crosswalk), 20);
        // Picked up on street from, the crosswalk is over when from + 3 is reached: it lasts three
        // streets.
        Assert.Equal(from + 3, RunOrder.CurrentStreetsAmount);
        Player.Execute("wait 1");
        Assert.Null(Active<CoreObjectController>("crosswalk.controller(Clone)"));

        // The robot runs in the hero's place and smashes the car in its way.
        from = PickUp(BonusType.Robot);
        Assert.Equal(UnitType.Robot, Hero.CurrentUnitType);
        Until(() => RunOrder.CurrentStreetsAmount == from + 1, 10);
        // A slow car (speed 1) 1.5 up lane 0, right in the robot's way.
        car = PlaceCar(Session.ActiveStreetController.GetRoadLineAtIndex(0), 1.5f, 1f);
        Until(() => car.IsDestroied, 3);
        // The car is smashed, not crashed into: the hero's health stays at 100.
        Assert.Equal("Pushed", car.CurrentStateMachine.enabledState.stateName);
        Assert.Equal(100, Hero.CurrentUnit.Health);
        Until(() => !Session.IsBonusActive(BonusType.Robot), 20);
        Assert.Equal(from + 3, RunOrder.CurrentStreetsAmount);
        Assert.Equal(UnitType.Raccoon, Hero.CurrentUnitType);
        Assert.Equal("Run", Hero.CurrentStateMachine.enabledState.stateName);
        Assert.False(car.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NoPowerUpIsSpawnedWhileOneIsActiveOrWithSixStreetsOrFewerLeft()
    {
        RunALongOrder();
        // Six streets left: too few for a power-up.
        RunOrder.CurrentStreetsAmount = RunOrder.TargetStreetsAmount - 6;
        Spawner.SpawnRandom();
        Assert.Equal(0, ContainersOnTheStreet());

        RunOrder.CurrentStreetsAmount = RunOrder.TargetStreetsAmount - 7;
        PickUp(BonusType.Hotdog);
        // Set again, since the run moved on during the pickup; seven left is enough, as the last
        // spawn shows, so only the active hotdog blocks this one.
        RunOrder.CurrentStreetsAmount = RunOrder.TargetStreetsAmount - 7;
        Spawner.SpawnRandom();
        Assert.Equal(0, ContainersOnTheStreet());

        Until(() => !Session.IsAnyBonusActive(), 25);
        RunOrder.CurrentStreetsAmount = RunOrder.TargetStreetsAmount - 7;
        Spawner.SpawnRandom();
        Assert.Equal(1, ContainersOnTheStreet());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnUpgradedPowerUpLastsOneStreetMore()
    {
        RunALongOrder();
        // One upgrade of the hotdog: its three streets become four.
        ProfileService.Current.GetStorageItemContainer("storageitem/bonus/Hotdog").Amount = 1;
        Assert.Equal(4, BonusService.Instance.Manager.GetBonusDuration(BonusType.Hotdog));

        int from = PickUp(BonusType.Hotdog);
        // The running power-up takes the upgraded duration, not the base one.
        Assert.Equal(4, Session.GetActiveBonusController(BonusType.Hotdog).CurrentBonus.Duration);
        Until(() => !Session.IsBonusActive(BonusType.Hotdog), 25);
        Assert.Equal(from + 4, RunOrder.CurrentStreetsAmount);
        Assert.Empty(Engine.Exceptions);
    }
}
