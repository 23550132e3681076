/*
 * Generic store for items carrying a uid: InitStorage loads them through a data mapper, keeps the
 * list and a dictionary keyed by uid, and GetStorageItem reads that dictionary. Until a load
 * succeeds both collections are empty, so lookups return default.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class DataStorageManager<T> where T : IStorageItem
{
    private IDataMapper<IEnumerable<T>> dataMapper;
    private IEnumerable<T> storageItems = new List<T>();
    private Dictionary<string, T> cachedStorageItems = new Dictionary<string, T>();

    public virtual void InitStorage(IDataMapper<IEnumerable<T>> dataMapper, Action onComplete)
    {
        this.dataMapper = dataMapper;
        dataMapper.LoadData((items, error) =>
        {
            if (string.IsNullOrEmpty(error)) //no error
            {
                storageItems = items;
                // Rebuilt on each successful load, so a reload drops entries from earlier data;
                // Add throws if two items share a uid.
                cachedStorageItems = new Dictionary<string, T>();
                foreach (var item in storageItems)
                {
                    cachedStorageItems.Add(item.Uid, item);// cache items for fast access
                }
            }
            else
            {
                // On error both collections keep their previous contents.
                UnityEngine.Debug.Log("[DataStorage] error: " + error);
            }

            // Runs on success and error alike.
            if (onComplete != null)  // invoke onComplete if needed
            {
                onComplete();
            }
        });
    }

    public virtual T GetStorageItem(string uid)
    {
        if (cachedStorageItems.ContainsKey(uid))
        {
            return cachedStorageItems[uid];
        }
        // For class item types this is null.
        return default(T);
    }

    public IDataMapper<IEnumerable<T>> DataMapper
    {
        get
        {
            return dataMapper;
        }
    }

    public Dictionary<string, T> CachedStorageItems
    {
        get
        {
            return cachedStorageItems;
        }

        set
        {
            cachedStorageItems = value;
        }
    }

    public IEnumerable<T> StorageItems
    {
        get
        {
            return storageItems;
        }

        set
        {
            storageItems = value;
        }
    }
}
