/*
 * Customer record read from stored data: uid, the region it unlocks at, a weight, and the uid of
 * its order, which is "default.order" until set.
 */
using System;


using Newtonsoft.Json;

public class Customer : ICloneable, IStorageItem
{
    private string uid;
    public string Uid
    {
        get { return uid; }
        set { uid = value; }
    }

    private int unlockedAtRegion;

    public int UnlockedAtRegion
    {
        get { return unlockedAtRegion; }
        set { unlockedAtRegion = value; }
    }


    private int weight;

    public int Weight
    {
        get { return weight; }
        set { weight = value; }
    }

    private string orderUid = "default.order";

    public string OrderUid
    {
        get { return orderUid; }
        set { orderUid = value; }
    }

    #region ICloneable implementation
    /// <summary>
    /// Deep copy through a JSON round trip, so changes to the returned customer do not reach the
    /// stored one.
    /// </summary>
    public object Clone ()
    {
        return JsonConvert.DeserializeObject<Customer>(JsonConvert.SerializeObject(this));
    }
    #endregion
}
