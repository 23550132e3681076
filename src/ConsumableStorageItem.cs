/*
 * Definition record for one consumable, holding its uid, amount and type. It makes copies of
 * itself by serializing to JSON and reading the result back.
 */
using System;

using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

public class ConsumableStorageItem : ICloneable, IStorageItem, IPurchaseableItem
{

    private string uid;
    public string Uid
    {
        get { return uid; }
        set { uid = value; }
    }

    private int amount;
    public int Amount
    {
        get { return amount; }
        set { amount = value; }
    }

    private ConsumableItemType itemType;
    public ConsumableItemType ItemType
    {
        get { return itemType; }
        set { itemType = value; }
    }

    #region ICloneable implementation
    /// <summary>
    /// The Newtonsoft.Json round trip copies the three public properties into a new, independent
    /// instance.
    /// </summary>
    public object Clone ()
    {
        return JsonConvert.DeserializeObject<ConsumableStorageItem>(JsonConvert.SerializeObject(this));
    }
    #endregion

}
