/*
 * A serialized list of type-to-resource linkers, searched in list order for the resource of a
 * given type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NSResourceContainer<TType, TResource, TLinker> where TLinker : NSResourceLinker<TType, TResource>
{
    #region Fields
    [SerializeField]
    private List<TLinker> prefabsLinkers = new List<TLinker>();
    #endregion

    #region Properties
    public List<TLinker> PrefabsLinkers
    {
        get { return prefabsLinkers; }
    }
    #endregion

    #region Methods
    public virtual TResource GetResourceByType(TType type)
    {
        foreach (TLinker linker in prefabsLinkers)
        {
            // The first linker with an equal type wins, so later duplicates are never reached;
            // default equality also handles a null reference-type key.
            if (EqualityComparer<TType>.Default.Equals(linker.CurrentType, type))
            {
                return linker.Resource;
            }
        }

        // With no match, the result is null for reference resources and the zero value otherwise.
        return default(TResource);
    }
    #endregion
}
