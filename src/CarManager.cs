/*
 * Picks the next car to spawn by weighted random choice among stored cars unlocked at the current
 * street. GetNextCar refilters the storage on every call through GetFilteredCars, which also
 * stores the weight total in normalizedWeights as a side effect. That total has to be written
 * before the loop that divides by it, so the filter call must come first. Lookup by uid goes
 * straight to the storage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Car manager.
/// </summary>
public class CarManager : DataStorageManager<Car>, ICarManager
{
    /// <summary>
    /// The total weight used to normalize car weights.
    /// </summary>
    private float normalizedWeights = -1f;

    /// <summary>
    /// The filtered cars.
    /// </summary>
    private List<Car> filteredCars = new List<Car>();

    #region ICarManager implementation

    /// <summary>
    /// Keeps every car whose UnlockedAtStreet is at or below currentStreet, and stores the sum of
    /// their weights in normalizedWeights for GetNextCar to divide by.
    /// </summary>
    protected virtual List<Car> GetFilteredCars(int currentStreet)
    {
        List<Car> cars = new List<Car>();
        float weights = 0f;
        foreach (Car item in StorageItems)
        {
            if (item.UnlockedAtStreet <= currentStreet)
            {
                weights += item.Weight;
                cars.Add(item);
            }
        }
        normalizedWeights = weights;

        return cars;
    }

    public Car GetCarByUid(string uid)
    {
        return GetStorageItem(uid);
    }

    /// <summary>
    /// Each filtered car takes a slice of [0,1] equal to its share of the total weight. For weights
    /// 2, 1 and 1 (total 4), the slices are [0,0.5], [0.5,0.75] and [0.75,1], so rnd 0.6 selects
    /// the second car. Because the bounds are inclusive, a value on a boundary goes to the earlier
    /// car.
    /// </summary>
    public Car GetNextCar(int currentStreet)
    {
        float rnd = UnityEngine.Random.Range(0f, 1f);
        float cumulativeWeight = 0f;

        filteredCars = GetFilteredCars(currentStreet);
        foreach (Car car in filteredCars)
        {
            float newCarWeight = car.Weight / normalizedWeights;
            if (cumulativeWeight <= rnd && cumulativeWeight + newCarWeight >= rnd)
            {
                return car;
            }

            cumulativeWeight += newCarWeight;
        }

        // This fallback is reached when no car passes the street filter, or when float rounding
        // leaves rnd above the last cumulative bound.
        return new Car();
    }

    private void CalculateNormalizedWeights()
    {
        float weights = 0;
        foreach (Car item in StorageItems)
        {
            weights += item.Weight;
        }
        normalizedWeights = weights;
    }

    #endregion
}
