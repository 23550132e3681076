/*
 * Describes a map region: its uid, the item types its orders may use, an order capacity, a
 * required player level, and a level that OrderManager maps onto its reward, experience and
 * complexity tables.
 */
using System.Collections.Generic;

public class Region : IStorageItem, IPurchaseableItem
{
    private string uid;
    private int ordersCapacity;
    private int needPlayerLevel;
    private List<OrderItemType> orderItemTypes;
    private int regionLevel;

    public string Uid
    {
        get { return uid; }
        set { uid = value; }
    }

    public List<OrderItemType> OrderItemTypes
    {
        get { return orderItemTypes; }
        set { orderItemTypes = value; }
    }

    public int RegionLevel
    {
        get { return regionLevel; }
        set { regionLevel = value; }
    }

    public int OrdersCapacity
    {
        get { return ordersCapacity; }
        set { ordersCapacity = value; }
    }

    public int NeedPlayerLevel
    {
        get { return needPlayerLevel; }
        set { needPlayerLevel = value; }
    }

    /// <summary>
    /// The hash comes from the uid alone, so Regions with equal uids hash equally; a null uid
    /// throws here.
    /// </summary>
    public override int GetHashCode()
    {
        return this.uid.GetHashCode();
    }
}
