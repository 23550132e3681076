/*
 * Looks up bonus storage items by type or by a filter of strings, gives bonus durations and their
 * maximums, and picks the next bonus.
 */
using System.Collections.Generic;

public interface IBonusStorageManager
{
    int GetBonusAmountForPurchase();

    BonusStorageItem GetBonusItemByType(BonusType bonusType);

    List<BonusStorageItem> GetBonusStorageItemsWithFilter(List<string> filter);

    int GetBonusDuration(BonusType bonusType);

    int GetBonusMaxDuration(BonusType bonusType);

    Bonus GetNextBonus();
}
