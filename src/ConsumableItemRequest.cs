/*
 * Plain data pair naming a consumable item type and a count of it; it holds no logic of its own.
 */
using Newtonsoft.Json;
public class ConsumableItemRequest
{
    private ConsumableItemType itemType;
    public ConsumableItemType ItemType
    {
        get { return itemType; }
        set { itemType = value; }
    }
    private int amount;
    public int Amount
    {
        get { return amount; }
        set { amount = value; }
    }
}
