// The first scene, scene.map, as a scene file would build it (stubs/UnityPlayer; shared with the tests):
// a root object with MapSceneInitilizer whose scene reference mainPoolContainer is the root of the pool
// container prefab. Register makes SceneManager.LoadScene("scene.map") rebuild it the same way.
using System.Reflection;
using UnityEngine;

public static class SceneMap
{
    public const string Name = "scene.map";

    public const string PoolContainer = "pools/main.pool.container";

    public static void Register()
    {
        Engine.RegisterScene(Name, Build);
    }

    // Fields are set before the object wakes, as a scene's are.
    public static void Build()
    {
        var root = new GameObject("MapSceneInitilizer");
        root.SetActive(false);
        var initilizer = root.AddComponent<MapSceneInitilizer>();
        var container = Resources.Load(PoolContainer) as GameObject;
        if (container == null)
        {
            Debug.LogWarning("[SceneMap] no prefab " + PoolContainer);
        }
        typeof(MapSceneInitilizer).GetField("mainPoolContainer", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(initilizer, container != null ? container.transform : null);
        root.SetActive(true);
    }
}
