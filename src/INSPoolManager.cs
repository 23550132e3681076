/*
 * Pools Unity components. Create takes one by prefab name, prefab object or component, making a
 * new one only when createIfNotExist allows it. Return hands an instance back to the pool.
 */
using UnityEngine;

public interface INSPoolManager
{
    T Create<T>(string prefabName, bool createIfNotExist = true) where T : Component;

    T Create<T>(GameObject sourcePrefab, bool createIfNotExist = true) where T : Component;

    T Create<T>(Component sourcePrefab, bool createIfNotExist = true) where T : Component;

    void Return(GameObject objectInstance);

    void Return(Component objectInstance);
}
