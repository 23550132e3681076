/*
 * Picks trophies from the stored items. GetNextTrophy keeps the trophies unlocked at or before the
 * current street and stores their weight total in normalizedWeights. It then adds up each trophy's
 * share of that total until the running range covers a random value in [0, 1]. A 3-coin trophy is
 * returned as a fallback. GetTrophyByGroup returns the last stored item in the requested group, or
 * null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TrophyManager : DataStorageManager<Trophy>, ITrophyManager {

    private float normalizedWeights = -1;

    private List<Trophy> filteredTrophies = new List<Trophy>();

    protected virtual List<Trophy> GetFilteredTrophies(int currentStreet) 
    {
        List<Trophy> results =  new List<Trophy>();
        float _normalizedWeights = 0;
        foreach (Trophy trophy in this.StorageItems) {
            if (trophy.UnlockedAtStreet <= currentStreet) {
                _normalizedWeights += trophy.Weight;
                results.Add(trophy);
            }
        }
        normalizedWeights = _normalizedWeights;
        return results;
    }

	public Trophy GetNextTrophy(int currentStreet) 
    {	
		float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);

        float randomNeededValue = 0;

        filteredTrophies = GetFilteredTrophies(currentStreet);
        foreach (Trophy trophy in filteredTrophies)
        {
            float normalizedWeight = trophy.Weight / normalizedWeights;
            // Example: weights 1 and 3 give shares 0.25 and 0.75, so a roll of 0.2 picks the first
            // and 0.6 the second. A roll of exactly 0, or an empty list, falls through to the
            // fallback.
            if (randomNeededValue < randomValue && randomNeededValue + normalizedWeight >= randomValue) {
                return trophy;
            }

            randomNeededValue += normalizedWeight;
        }

        return new Trophy(){Amount = 3, TrophyType = TrophyType.Coin};
	}

    public Trophy GetTrophyByGroup(TrophyGroupType trophyGroupType) {
        Trophy resultTrophy = null;
        foreach (Trophy trophy in this.StorageItems) {
            if (trophy.TrophyGroupType == trophyGroupType) {
                resultTrophy = trophy;
            }
        }
        return resultTrophy;
    }

    private void CalculateNormalizedWeights() {
        float normalizedWeights = 0;
        foreach (Trophy trophy in filteredTrophies)
        {
            normalizedWeights += trophy.Weight;
        }
        this.normalizedWeights = normalizedWeights;
    }
}
