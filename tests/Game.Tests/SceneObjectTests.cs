using System.Linq;
using UnityEngine;
using Xunit;

public class SceneObjectTests
{
    public class TestManager : IWSingletonMonoBehaviour<TestManager>
    {
    }

    public SceneObjectTests()
    {
        Engine.Reset();
    }

    [Fact]
    public void SingletonFollowsTheLifeOfItsObject()
    {
        var go = new GameObject("manager");
        go.SetActive(false);
        go.AddComponent<TestManager>();
        Assert.Null(TestManager.Instance);

        go.SetActive(true);
        Assert.NotNull(TestManager.Instance);

        Object.Destroy(go);
        Assert.NotNull(TestManager.Instance);
        Engine.Frame();
        Assert.Null(TestManager.Instance);
        Assert.True(go == null);
    }

    [Fact]
    public void ItemListIsClonedFromItsTemplateAndCleared()
    {
        var container = new GameObject("list").AddComponent<NSUIEntityItemContainer<string>>();
        var template = new GameObject("item").AddComponent<NSUIEntityItemViewController<string>>();
        template.transform.SetParent(container.transform);
        template.transform.localPosition = new Vector3(5f, 6f, 7f);
        container.DefaultEntityItemViewController = template;

        container.CreateItems(new[] { "pizza", "sushi" });

        Assert.False(template.gameObject.activeSelf);
        Assert.Equal(new[] { "pizza", "sushi" }, container.Items.Select(item => item.CurrentEntity));
        Assert.All(container.Items, item =>
        {
            Assert.NotSame(template, item);
            Assert.True(item.gameObject.activeInHierarchy);
            Assert.Same(container.transform, item.transform.parent);
            Assert.Equal(new Vector3(5f, 6f, 0f), item.transform.localPosition);
        });
        Assert.Equal(3, container.transform.childCount);

        container.ClearItems();
        Engine.Frame();

        Assert.Empty(container.Items);
        Assert.Equal(1, container.transform.childCount);
        Assert.Empty(Engine.Exceptions);
    }
}
