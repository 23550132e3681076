/// <summary>
/// Kinds of consumable item that the consumables manager counts, adds and consumes.
/// </summary>
public enum ConsumableItemType
{
    Coins,
    Medkit,
    Taxi,
    Pepper,
    First
}
