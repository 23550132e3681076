/*
 * Looks up unit storage items by type, by unlock level or by the order item skill they carry. It
 * also tells whether a unit is in the team and gives unit names and start and end messages, the
 * start message for a given order.
 */
using System.Collections.Generic;

public interface IUnitsStorageManager
{
    bool IsInTeam(UnitStorageItem unitStorageItem);

    int GetUnitsAmountForPurchase();

    string GetRefactorUnitName(UnitType unitType);

    string GetStartMessageForUnit(UnitType unitType, Order order);

    string GetEndMessageForUnit(UnitType unitType);

    UnitStorageItem GetUnitsItemByType(UnitType unitType);

    List<UnitStorageItem> GetAllUnitStorageItems();

    UnitStorageItem GetUnitUnlockedAtLevel(int level);

    UnitStorageItem GetUnitWithItemSkill(OrderItemType orderItemType);
}
