using System.Collections.Generic;
using UnityEngine;

public class DataStorage
{
    private List<IDataStorageManager> managers = new List<IDataStorageManager>();
    private Dictionary<int, IDataStorageManager> cachedManagers = new Dictionary<int, IDataStorageManager>();

    /// <summary>
    /// Register Manager
    /// </summary>
    /// <param name="dataStorageManager">IDataStorageManager</param>
    public void RegisterManager(IDataStorageManager dataStorageManager)
    {
        managers.Add(dataStorageManager);
        // Dictionary.Add throws on a duplicate StorageType, so each type can be registered only
        // once.
        cachedManagers.Add(dataStorageManager.StorageType, dataStorageManager);// Add to cache by StorageType
    }

    /// <summary>
    /// Get Storage Manager by Type
    /// </summary>
    /// <param name="type">EStorageManagerType</param>
    /// <returns>IDataStorageManager</returns>
    public IDataStorageManager GetStorageManager(int type)
    {
        if (cachedManagers.ContainsKey(type))
        {
            return cachedManagers[type];
        }

        return null;
    }

}
