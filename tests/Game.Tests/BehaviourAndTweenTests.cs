using BehaviourMachine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BehaviourAndTweenTests
{
    public BehaviourAndTweenTests()
    {
        Engine.Reset();
    }

    private static void AddMood(GameObject go, string name, ActionNode node)
    {
        var tree = go.AddComponent<BehaviourTree>();
        tree.stateName = name;
        tree.nodes = new[] { node };
    }

    [Fact]
    public void CustomerMoodFollowsTheEventIdsTheGameHardCodes()
    {
        var go = new GameObject("customer");
        go.SetActive(false);
        var customer = go.AddComponent<CustomerController>();
        customer.CurrentAnimator = go.AddComponent<Animator>();
        var machine = go.AddComponent<StateMachine>();
        machine.startState = "Normal";
        machine.transitions = new[]
        {
            new StateMachine.Transition { eventName = "OnSad", to = "Sad" },
            new StateMachine.Transition { eventName = "OnSmile", to = "Smile" },
            new StateMachine.Transition { eventName = "OnNormal", to = "Normal" },
        };
        customer.CurrentStateMachine = machine;
        AddMood(go, "Normal", new CustomerNormalNode());
        AddMood(go, "Sad", new CustomerSadNode());
        AddMood(go, "Smile", new CustomerSmileNode());
        go.SetActive(true);
        Engine.Frame();
        Assert.Equal("Normal", machine.enabledState.stateName);

        customer.ToSad();
        Assert.Equal("Sad", machine.enabledState.stateName);
        Assert.False(machine.states[0].enabled);
        customer.ToSmile();
        Engine.Frame();
        Assert.Equal("Smile", machine.enabledState.stateName);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DiscreteProgressBarFadesItemsInAndOut()
    {
        var go = new GameObject("bar");
        go.SetActive(false);
        var items = new Image[3];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new GameObject("item" + i).AddComponent<Image>();
        }
        var bar = go.AddComponent<UIDiscreteProgressBar>();
        typeof(UIDiscreteProgressBar).GetField("progressBarItems", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(bar, items);
        go.SetActive(true);

        bar.SetProgress(5);
        Engine.Run(0.25f);
        Assert.InRange(items[2].color.a, 0.1f, 0.9f);
        Engine.Run(0.3f);
        Assert.All(items, item => Assert.Equal(1f, item.color.a));

        bar.SetProgress(1);
        Engine.Run(0.6f);
        Assert.Equal(new[] { 1f, 0f, 0f }, System.Array.ConvertAll(items, item => item.color.a));
    }

    [Fact]
    public void DraggingTheMapMovesItsCameraAndLetsItGlide()
    {
        var go = new GameObject("map.camera");
        var camera = go.AddComponent<Camera>();
        camera.orthographicSize = 5f;
        go.AddComponent<MapCameraScroller>();
        Engine.Frame();

        EventDispatcher.Instance.Raise(new MapDragingEvent { EventData = new PointerEventData { delta = new Vector2(-96f, 0f) } });
        float dragged = go.transform.localPosition.x;
        Assert.True(dragged > 0f);
        Assert.Equal(0f, go.transform.localPosition.y, 4);

        EventDispatcher.Instance.Raise(new MapEndDragingEvent { EventData = new PointerEventData() });
        Engine.Run(2f);
        Assert.True(go.transform.localPosition.x > dragged);
    }
}
