/*
 * Declares a shop entry: its uid, item uid, amount and current price.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public interface IShopItem
{
    string Uid { get; }

    string ItemUid { get; }

    ObscuredInt Amount { get; }

    Price CurrentPrice { get; }
}
