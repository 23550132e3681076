/*
 * Queries the loaded unit records and builds the lines units say at the start and end of an order.
 * Lookups scan StorageItems in order and return the first match or null; several of them skip
 * sub-characters. Unlock and purchase state come from the player profile and ShopManager, not from
 * the unit records. Start and end messages are localisation keys drawn at random from a common
 * pool plus per-unit extras, then resolved through the localisation manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UnitsManager : DataStorageManager<UnitStorageItem>, IUnitsStorageManager
{
    public bool IsInTeam(UnitStorageItem unitStorageItem)
    {
        // A unit counts as in the team once its Uid is a key in the current profile's
        // PurchasedStorageItems.
        return ProfileService.Current.PurchasedStorageItems.ContainsKey(unitStorageItem.Uid);
    }

    public int GetUnitsAmountForPurchase()
    {
        // Counts units that are unlocked by level, affordable per ShopManager.IsCanPurchase and
        // not yet purchased. Sub-characters are included, and a unit with no shop entry is never
        // counted.
        int result = 0;

        foreach (var unitStorageItem in StorageItems)
        {
            if (IsUnitUnlocked(unitStorageItem.CurrentUnitType) &&
                IWService<ShopService, ShopManager>.Instance.Manager.IsCanPurchase(unitStorageItem) &&
                !IWService<ShopService, ShopManager>.Instance.Manager.IsItemPurchased(unitStorageItem))
            {
                result++;
            }
        }

        return result;
    }

    public string GetRefactorUnitName(UnitType unitType)
    {
        // Maps unit types to fixed English names, for example Vegan to "Instructor" and Dino to
        // "TRex"; unlisted types fall back to the enum name.
        switch (unitType)
        {
            case UnitType.Raccoon:
                return "Raccoon";
            case UnitType.Vegan:
                return "Instructor";
            case UnitType.Ninja:
                return "Ninja";
            case UnitType.Mummy:
                return "Mummy";
            case UnitType.Unicorn:
                return "Unicorn";
            case UnitType.Dino:
                return "TRex";

            default:
                return unitType.ToString();
        }
    }

    public string GetStartMessageForUnit(UnitType unitType, Order order)
    {
        // Built anew on every call; each listed type adds its own keys to the common pool.
        Dictionary<UnitType, List<string>> expMessageDictionary = new Dictionary<UnitType, List<string>>()
        {
            {
                UnitType.Raccoon, new List<string>()
                {
                    "unit.raccoon.start.message.1",
                    "unit.raccoon.start.message.2"
                }
            },
            {
                UnitType.Vegan, new List<string>()
                {
                    "unit.instructor.start.message.1",
                    "unit.instructor.start.message.2",
                    "unit.instructor.start.message.3",
                }
            },
            {
                UnitType.Ninja, new List<string>()
                {
                    "unit.ninja.start.message.1",
                    "unit.ninja.start.message.2",
                }
            },
            {
                UnitType.Mummy, new List<string>()
                {
                    "unit.mummy.start.message.1",
                    "unit.mummy.start.message.2",
                }
            },
            {
                UnitType.Unicorn, new List<string>()
                {
                    "unit.unicorn.start.message.1",
                    "unit.unicorn.start.message.2",
                }
            },
            {
                UnitType.Dino, new List<string>()
                {
                    "unit.t-rex.start.message.1",
                    "unit.t-rex.start.message.2",
                }
            },
        };

        List<string> commonMessages = new List<string>()
        {
            "unit.common.start.message.1",
            "unit.common.start.message.2",
            "unit.common.start.message.3",
            "unit.common.start.message.4",
            "unit.common.start.message.6",
            "unit.common.start.message.7",
        };

        // Orders of 30 or more streets add one extra common key.
        if (order.TargetStreetsAmount >= 30)
        {
            commonMessages.Add("unit.common.start.message.5");
        }


        if (expMessageDictionary.ContainsKey(unitType))
        {
            commonMessages.AddRange(expMessageDictionary[unitType]);
        }

        // Random.Range with ints excludes the upper bound, so each pooled key is equally likely. A
        // Vegan on a 30-street order pools 6 + 1 + 3 = 10 keys, each drawn with a chance of 1/10.
        var uid = commonMessages[UnityEngine.Random.Range(0, commonMessages.Count)];

        // These three keys are passed through string.Format with the order's TargetStreetsAmount;
        // all others are returned as localised.
        switch (uid)
        {
            case "unit.common.start.message.5":
            case "unit.instructor.start.message.3":
            case "unit.t-rex.start.message.2":
                return string.Format(IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid(uid), order.TargetStreetsAmount);
            default:
                return IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid(uid);
        }
    }

    public string GetEndMessageForUnit(UnitType unitType)
    {
        // All per-unit lists are empty, so every type draws from the same five common keys, each
        // with a chance of 1/5, and the unit type does not change the result.
        Dictionary<UnitType, List<string>> expMessageDictionary = new Dictionary<UnitType, List<string>>()
        {
            {
                UnitType.Raccoon, new List<string>()
                {
                }
            },
            {
                UnitType.Vegan, new List<string>()
                {
                }
            },
            {
                UnitType.Ninja, new List<string>()
                {
                }
            },
            {
                UnitType.Mummy, new List<string>()
                {
                }
            },
            {
                UnitType.Unicorn, new List<string>()
                {
                }
            },
            {
                UnitType.Dino, new List<string>()
                {
                }
            },
        };

        List<string> commonMessages = new List<string>()
        {
            "unit.common.end.message.1",
            "unit.common.end.message.2",
            "unit.common.end.message.3",
            "unit.common.end.message.4",
            "unit.common.end.message.5",
        };

        if (expMessageDictionary.ContainsKey(unitType))
        {
            commonMessages.AddRange(expMessageDictionary[unitType]);
        }

        var uid = commonMessages[UnityEngine.Random.Range(0, commonMessages.Count)];

        return IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid(uid);
    }

    public UnitStorageItem GetUnitsItemByType(UnitType unitType)
    {
        // Returns the first unit of this type, sub-characters included, or null when none exists.
        foreach (var item in StorageItems)
        {
            if (item.CurrentUnitType == unitType)
            {
                return item;
            }
        }

        return null;
    }

    public List<UnitStorageItem> GetAllUnitStorageItems()
    {
        // Returns a new list of all units that are not sub-characters, in storage order.
        List<UnitStorageItem> result = new List<UnitStorageItem>();
        foreach (var item in StorageItems)
        {
            if (!item.IsSubCharacter)
            {
                result.Add(item);
            }
        }

        return result;
    }

    public UnitStorageItem GetUnitUnlockedAtLevel(int level)
    {
        // Matches the exact level only, so it finds the unit that unlocks at that level, not those
        // unlocked earlier; returns null if none.
        foreach (UnitStorageItem unitStorageItem in StorageItems)
        {
            if (unitStorageItem.NeedPlayerLevel == level && !unitStorageItem.IsSubCharacter)
            {
                return unitStorageItem;
            }
        }

        return null;
    }

    public bool IsUnitUnlocked(UnitType unitType)
    {
        // Unlocked means the profile's current level is at least the unit's NeedPlayerLevel; for
        // example, level 5 unlocks units that need 5 or less. A unit of this type must exist,
        // because the result of GetUnitsItemByType is used directly.
        var targetUnit = GetUnitsItemByType(unitType);

        return (IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel.CurrentLevel >= targetUnit.NeedPlayerLevel);
    }

    public UnitStorageItem GetUnitWithItemSkill(OrderItemType orderItemType)
    {
        // Returns the first non-sub-character unit whose DeliveringItems contains the item type,
        // or null.
        foreach (var unitStorageItem in StorageItems)
        {
            if (unitStorageItem.IsCanDeliverItem(orderItemType) && !unitStorageItem.IsSubCharacter)
            {
                return unitStorageItem;
            }
        }

        return null;
    }
}
