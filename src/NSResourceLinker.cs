/*
 * One serialized pair of a type key and its resource, set in the Inspector and read-only from
 * code, as stored by NSResourceContainer.
 */
using System;
using UnityEngine;

[Serializable]
public class NSResourceLinker<TType, TResource>
{
    #region Fields
    [SerializeField]
    private TType currentType;

    [SerializeField]
    private TResource resource;
    #endregion

    #region Properties
    public TType CurrentType
    {
        get { return currentType; }
    }

    public TResource Resource
    {
        get { return resource; }
    }
    #endregion
}
