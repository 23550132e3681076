/*
 * Holds one ability's uid, type and list of integer multipliers per step, and returns the
 * multiplier for a step index with out-of-range indexes pinned to the nearest end.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ability : IStorageItem
{
    private string uid;

    private AbilityType abilityType;

    private List<int> multipliers = new List<int>();

    public List<int> Multipliers
    {
        get { return multipliers; }
        set { multipliers = value; }
    }

    public virtual int GetMultiplierForIndex(int index)
    {
        // Any index past the end reuses the last multiplier; e.g. with 3 entries, index 7 reads
        // entry 2 and index -1 reads entry 0.
        var clearedIndex = Mathf.Clamp(index, 0, multipliers.Count - 1); // Clamp if index out of range
        // With an empty list the clamp yields -1 or 0, so this guard fails and 1 is returned.
        if (clearedIndex >= 0 && multipliers.Count > clearedIndex)
        {
            return multipliers[clearedIndex];
        }
        else
        {
            return 1;
        }
    }

    public AbilityType AbilityType
    {
        get
        {
            return abilityType;
        }

        set
        {
            abilityType = value;
        }
    }

    public string Uid
    {
        get
        {
            return uid;
        }

        set
        {
            uid = value;
        }
    }
}
