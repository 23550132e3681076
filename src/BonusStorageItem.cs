/*
 * Pairs a storage uid and an integer amount with a Bonus config, so one bonus can be held in data
 * storage and offered as a purchasable item.
 */
using UnityEngine;

public class BonusStorageItem : IStorageItem, IPurchaseableItem
{
    private string uid;

    private Bonus bonusConfig;

    /// <summary>
    /// BonusManager reads upgrade levels from the profile container, not from this field.
    /// </summary>
    private int amount;

    public string Uid
    {
        get
        {
            return uid;
        }

        set
        {
            uid = value;
        }
    }

    public int Amount
    {
        get
        {
            return amount;
        }

        set
        {
            amount = value;
        }
    }

    /// <summary>
    /// Bonus config link
    /// </summary>
    public Bonus BonusConfig
    {
        get
        {
            return bonusConfig;
        }

        set
        {
            bonusConfig = value;
        }
    }
}
