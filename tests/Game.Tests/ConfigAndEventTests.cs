using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ConfigAndEventTests
{
    public ConfigAndEventTests()
    {
        Engine.Reset();
    }

    [Fact]
    public void EncryptedConfigLoadsIntoItsManager()
    {
        var cars = new CarManager();
        bool loaded = false;
        cars.InitStorage(new ResourceConfigDataMapper<IEnumerable<Car>>("tests/configs/cars.data", true), () => loaded = true);

        Assert.True(loaded);
        Assert.Equal("cars/truck", cars.GetCarByUid("car.truck").ResourceUid);
        for (int i = 0; i < 20; i++)
        {
            Assert.Equal("car.taxi", cars.GetNextCar(0).Uid);
        }

        var missing = new CarManager();
        loaded = false;
        missing.InitStorage(new ResourceConfigDataMapper<IEnumerable<Car>>("tests/configs/none", true), () => loaded = true);
        Assert.True(loaded);
        Assert.Null(missing.GetCarByUid("car.truck"));
    }

    [Fact]
    public void EventsReachListenersInPriorityOrder()
    {
        var calls = new List<string>();
        System.Action<MapClickEvent> low = e => calls.Add("low");
        System.Action<MapClickEvent> high = e => calls.Add("high");
        System.Action<MapClickEvent> normal = null;
        normal = e =>
        {
            calls.Add("normal");
            EventDispatcher.Instance.RemoveListener(normal);
            EventDispatcher.Instance.RemoveListener(low, ListnerPriority.Low);
        };
        EventDispatcher.Instance.AddListener(low, ListnerPriority.Low);
        EventDispatcher.Instance.AddListener(normal);
        EventDispatcher.Instance.AddListener(high, ListnerPriority.High);

        EventDispatcher.Instance.Raise(new MapClickEvent());
        EventDispatcher.Instance.Raise(new MapClickEvent());

        Assert.Equal(new[] { "high", "normal", "low", "high" }, calls);
        EventDispatcher.Instance.RemoveListener(high, ListnerPriority.High);
    }
}
