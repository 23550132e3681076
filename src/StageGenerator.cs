/*
 * Stores the region passed to Init(Region) and exposes it read-only. The parameterless Init and
 * Start have empty bodies, and the serialized marker list is not read here.
 */
using UnityEngine;
using System.Collections.Generic;
public class StageGenerator : MonoBehaviour
{
    private Region currentRegion;
    [SerializeField]
    private List<StageMarker> stageMarker = new List<StageMarker>();

    public Region CurrentRegion
    {
        get
        {
            return currentRegion;
        }
    }

    public virtual void Init(Region region)
    {
        currentRegion = region;
    }

    public virtual void Init()
    {
    }

    protected virtual void Start()
    {
    }
}
