/*
 * Holds one stored item's uid and amount, with the amount kept in an ObscuredInt and limited by an
 * optional capacity.
 */
using System.Runtime.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class StorageItemContainer : ISerializable
{

    private string uid;
    public string Uid
    {
        get { return uid; }
        set { uid = value; }
    }

    private ObscuredInt amount;
    public ObscuredInt Amount
    {
        get { return amount; }
        // A capacity of -1 means unlimited; any capacity of 0 or more clamps the value, e.g.
        // capacity 10 turns 15 into 10 and -3 into 0, while unlimited lets negatives through.
        set {
            amount = value;
            if (Capacity >= 0) {
                amount = Mathf.Clamp (amount, 0, Capacity);
            }
        }
    }

    private int capacity = -1;
    public int Capacity {
        get { return capacity; }
        set { capacity = value; }
    }

    #region ISerializable implementation

    private const string AmountKey = "Amount";

    public void GetObjectData (SerializationInfo info, StreamingContext context)
    {
        // Only the amount is written, as a plain int; uid and capacity are left out.
        info.AddValue (AmountKey, (int)Amount);
    }

    public StorageItemContainer ()
    {
    }

    /// <summary>
    /// Amount is set through its setter while capacity is still -1, so a loaded value is never
    /// clamped.
    /// </summary>
    private StorageItemContainer (SerializationInfo info, StreamingContext context)
    {
        Amount = (int)info.GetValue (AmountKey, typeof(int));
    }

    #endregion

}
