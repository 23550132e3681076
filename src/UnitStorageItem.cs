/*
 * Data record for one unit: its type, display resources, description, level needed to unlock,
 * stock amount, whether it is a sub-character and which order item types it can deliver. It is
 * both a storage item and a purchasable item, so its Uid is what the shop and profile look up.
 * UnitsManager searches these records by type, level and delivery skill.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class UnitStorageItem : IStorageItem, IPurchaseableItem
{
    private UnitType currentUnitType;
    /// <summary>
    /// Starts as an empty list, so a new unit delivers nothing until items are added or the list is
    /// replaced.
    /// </summary>
    private List<OrderItemType> deliveringItems = new List<OrderItemType>();
    private string resourceUid;
    
    private string previewResourceUid;
    private int needPlayerLevel;
    private string uid;
    private string description;
    private int amount;
    private bool isSubCharacter;

    public bool IsSubCharacter
    {
        get { return isSubCharacter; }
        set { isSubCharacter = value; }
    }

    public int Amount
    {
        get { return amount; }
        set { amount = value; }
    }

    public string PreviewResourceUid
    {
        get { return previewResourceUid; }
        set { previewResourceUid = value; }
    }

    public string ResourceUid
    {
        get { return resourceUid; }
        set { resourceUid = value; }
    }

    public string Uid
    {
        get { return uid; }
        set { uid = value; }
    }

    public UnitType CurrentUnitType
    {
        get { return currentUnitType; }
        set { currentUnitType = value; }
    }

    public List<OrderItemType> DeliveringItems
    {
        get { return deliveringItems; }
        set { deliveringItems = value; }
    }

    public int NeedPlayerLevel
    {
        get { return needPlayerLevel; }
        set { needPlayerLevel = value; }
    }

    public string Description
    {
        get { return description; }
        set { description = value; }
    }

    public virtual bool IsCanDeliverItem(OrderItemType orderItemType)
    {
        return deliveringItems.Contains(orderItemType);
    }
}
