/*
 * Checks the event dispatcher's delivery order by priority and its handling of listeners removed
 * while an event is being raised.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventTests
{
    public EventTests()
    {
        Engine.Reset();
    }

    [Fact]
    public void EventsReachListenersInPriorityOrder()
    {
        var calls = new List<string>();
        System.Action<MapClickEvent> low = e => calls.Add("low");
        System.Action<MapClickEvent> high = e => calls.Add("high");
        System.Action<MapClickEvent> normal = null;
        // The first raise calls high, then normal, which removes itself and low during the
        // dispatch; low is still called in that raise. The second raise reaches only high.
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
        // high is removed at the end so it does not stay registered on the dispatcher once the
        // test is over.
        EventDispatcher.Instance.RemoveListener(high, ListnerPriority.High);
    }
}
