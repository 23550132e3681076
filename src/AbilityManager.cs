/*
 * Finds abilities by type and reads the experience multiplier, using the current profile's count
 * of kicked-away regions as the index into that ability's multipliers.
 */
using UnityEngine;

public class AbilityManager : DataStorageManager<Ability>
{
    public virtual Ability GetAbilityByType(AbilityType abilityType)
    {
        // Scanning continues after a match, so with duplicate types the last one wins; null if
        // none.
        Ability ability = null;
        foreach (var storageItem in StorageItems)
        {
            if (storageItem.AbilityType == abilityType)
            {
                ability = storageItem;
            }
        }

        return ability;
    }

    public virtual int GetCurrentExpMultiplier()
    {
        var currentIndex = ProfileService.Current.RivalsProgress.KickedAwayRegions.Count;

        var ability = GetAbilityByType(AbilityType.ExperienceMultiplier);

        // Throws when no ExperienceMultiplier ability is loaded, since the lookup returns null.
        return ability.GetMultiplierForIndex(currentIndex);
    }

    public virtual int GetNextExpMultiplier()
    {
        var currentIndex = ProfileService.Current.RivalsProgress.KickedAwayRegions.Count;

        var ability = GetAbilityByType(AbilityType.ExperienceMultiplier);

        return ability.GetMultiplierForIndex(currentIndex + 1);
    }
}
