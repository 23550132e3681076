// Stand-in for FastPool (Fast Pool): clones of one source prefab. FastInstantiate hands out a
// returned clone again (reactivated) or a new Object.Instantiate of the source; FastDestroy
// deactivates a clone and keeps it for reuse. IFastPoolItem components on the clone are told.
using System.Collections.Generic;
using UnityEngine;

public class FastPool
{
    private readonly List<GameObject> free = new List<GameObject>();

    internal FastPool(int id, GameObject source)
    {
        ID = id;
        Source = source;
    }

    public int ID { get; private set; }

    public string Name
    {
        get { return Source.name; }
    }

    internal GameObject Source { get; private set; }

    public T FastInstantiate<T>() where T : Component
    {
        free.RemoveAll(clone => clone == null);
        GameObject instance;
        if (free.Count > 0)
        {
            instance = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
        }
        else
        {
            instance = Object.Instantiate(Source);
        }
        instance.SetActive(true);
        foreach (IFastPoolItem item in instance.GetComponents<IFastPoolItem>())
        {
            item.OnFastInstantiate();
        }
        return instance.GetComponent<T>();
    }

    public bool FastDestroy(GameObject sceneObject)
    {
        if (sceneObject == null || free.Contains(sceneObject))
        {
            return false;
        }
        foreach (IFastPoolItem item in sceneObject.GetComponents<IFastPoolItem>())
        {
            item.OnFastDestroy();
        }
        sceneObject.SetActive(false);
        free.Add(sceneObject);
        return true;
    }

    public bool FastDestroy<T>(T sceneObject) where T : Component
    {
        return sceneObject != null && FastDestroy(sceneObject.gameObject);
    }
}
