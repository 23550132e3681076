/*
 * Wraps FastPoolManager so objects can be spawned by pool name, prefab or pool ID and later
 * returned using only the instance. Init must run first to fill the name-to-ID map. Every Create
 * overload ends in the ID overload, which tags each instance with an NSPoolLinker holding its pool
 * ID. Return reads that linker to find the right pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class NSPoolManager : INSPoolManager
{
   
    private Dictionary<string, int> cachedPrefabsNameHash = new Dictionary<string, int>();
 
    public virtual void Init()
    {
        foreach (var pair in FastPoolManager.Instance.Pools)
        {
            // The "_SceneSource" suffix is stripped so callers can use the plain prefab name. If
            // two pools end up with the same name, Dictionary.Add throws.
            cachedPrefabsNameHash.Add(pair.Value.Name.Replace("_SceneSource", string.Empty), pair.Value.ID);
        }
    }

    public T Create<T>(string prefabName, bool createIfNotExist = true) where T : Component
    {
        if (cachedPrefabsNameHash.ContainsKey(prefabName))
        {
            int poolId = cachedPrefabsNameHash[prefabName];

            return Create<T>(poolId, createIfNotExist);
        }
        else
        {
            Debug.Log("[nspoolmanager] error: no pool with name: " + prefabName);
            return null;
        }
    }

    public T Create<T>(GameObject sourcePrefab, bool createIfNotExist = true) where T : Component
    {
        FastPool pool = FastPoolManager.GetPool(sourcePrefab, createIfNotExist);
        
        return Create<T>(pool.ID, createIfNotExist);
    }

    public T Create<T>(Component sourcePrefab, bool createIfNotExist = true) where T : Component
    {
        FastPool pool = FastPoolManager.GetPool(sourcePrefab, createIfNotExist);

        return Create<T>(pool.ID, createIfNotExist);
    }

    public T Create<T>(int objectId, bool createIfNotExist = true) where T : Component
    {
        FastPool pool = FastPoolManager.GetPool(objectId, null, createIfNotExist); 

        var instance = pool.FastInstantiate<T>();

        var linker = instance.GetComponent<NSPoolLinker>();

        // The pool ID is written only when the linker is added here. An instance that already
        // carries a linker keeps the ID stored on it.
        if (linker == null)
        {
            linker = instance.gameObject.AddComponent<NSPoolLinker>();
            linker.CurrentPoolID = pool.ID;
        }

        return instance;
    }

    public void Return(GameObject objectInstance)
    {
        NSPoolLinker linker = objectInstance.GetComponent<NSPoolLinker>();
        // Objects without a linker are left untouched.
        if (linker != null)
        {
            FastPoolManager.GetPool(linker.CurrentPoolID, null, false).FastDestroy(objectInstance);
        }
    }

    public void Return(Component objectInstance)
    {
        NSPoolLinker linker = objectInstance.GetComponent<NSPoolLinker>();
        if (linker != null)
        {
            FastPoolManager.GetPool(linker.CurrentPoolID, null, false).FastDestroy(objectInstance);
        }
    }
}
