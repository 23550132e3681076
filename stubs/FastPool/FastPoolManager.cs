// Stand-in for FastPoolManager (Fast Pool): the scene's pools by id. The pools named in its
// serialized `predefinedPools` (source prefabs, named by the prefab's name) exist from Awake;
// others are made on request for a prefab. Created on first use when the scene has none.
using System.Collections.Generic;
using UnityEngine;

public class FastPoolManager : MonoBehaviour
{
    private static FastPoolManager instance;
    private static int nextId = 1;

    [SerializeField]
    private List<GameObject> predefinedPools = new List<GameObject>();

    public static FastPoolManager Instance
    {
        get
        {
            if (instance == null)
            {
                new GameObject("FastPoolManager").AddComponent<FastPoolManager>();
            }
            return instance;
        }
    }

    public Dictionary<int, FastPool> Pools { get; private set; }

    private void Awake()
    {
        instance = this;
        Pools = new Dictionary<int, FastPool>();
        foreach (GameObject source in predefinedPools)
        {
            if (source != null)
            {
                AddPool(nextId++, source);
            }
        }
    }

    public static FastPool GetPool(GameObject prefab, bool createIfNotExists = true)
    {
        foreach (FastPool pool in Instance.Pools.Values)
        {
            if (pool.Source == prefab)
            {
                return pool;
            }
        }
        return createIfNotExists && prefab != null ? Instance.AddPool(nextId++, prefab) : null;
    }

    public static FastPool GetPool(Component component, bool createIfNotExists = true)
    {
        return GetPool(component != null ? component.gameObject : null, createIfNotExists);
    }

    public static FastPool GetPool(int index, GameObject prefab, bool createIfNotExists = true)
    {
        FastPool pool;
        if (Instance.Pools.TryGetValue(index, out pool))
        {
            return pool;
        }
        return createIfNotExists && prefab != null ? Instance.AddPool(index, prefab) : null;
    }

    private FastPool AddPool(int id, GameObject source)
    {
        var pool = new FastPool(id, source);
        Pools[id] = pool;
        return pool;
    }
}
