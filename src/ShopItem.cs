/*
 * Defines the two records a shop entry is built from: a Price with currency, list price and
 * discount, and a ShopItem that links a shop uid to a purchasable item uid with an amount, a price
 * and flags. Both implement ISerializable. GetObjectData writes named values and the private
 * constructor reads the same keys back, so the key constants must stay in step with stored data.
 * Counts and money are held as ObscuredInt and converted to plain int on both sides of
 * serialization.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using UnityEngine;

public class Price : ISerializable
{
    private const string DefaultPriceAmountKey = "DefaultPriceAmount";
    private const string DiscountKey = "Discount";
    private const string CurrencyKey = "Currency";

    /// <summary>
    /// Формат цени магазину гравця
    /// </summary>
    private string formattedPrice;

    private Currency currency;
    private ObscuredInt defaultPriceAmount;
    private ObscuredInt discount;

    public Price()
    {
        
    }

    /// <summary>
    /// Reads the keys GetObjectData writes; the currency is fetched as Currency and then cast
    /// through int back to the enum.
    /// </summary>
    private Price(SerializationInfo info, StreamingContext context)
    {
        DefaultPriceAmount = (int) info.GetValue(DefaultPriceAmountKey, typeof (int));
        Discount = (int)info.GetValue(DiscountKey, typeof(int));
        this.Currency = (Currency) (int) info.GetValue(CurrencyKey, typeof (Currency));
    }

    /// <summary>
    /// Поточна ціна
    /// </summary>
    public ObscuredInt TargetPriceAmount
    {
        get
        {
            // Discounted price, clamped at zero: default 100 with discount 20 gives 80, and
            // discount 150 gives 0 rather than -50.
            return Mathf.Clamp((int)defaultPriceAmount - (int)discount, 0, Int32.MaxValue);
        }
    }

    /// <summary>
    /// Знижка
    /// </summary>
    public ObscuredInt Discount
    {
        get { return discount; }
        set { discount = value; }
    }

    /// <summary>
    /// Стандартна ціна
    /// </summary>
    public ObscuredInt DefaultPriceAmount
    {
        get { return defaultPriceAmount; }
        set { defaultPriceAmount = value; }
    }

    /// <summary>
    /// Тип валюти
    /// </summary>
    public Currency Currency
    {
        get { return currency; }
        set { currency = value; }
    }

    /// <summary>
    /// Формат цени магазину гравця
    /// </summary>
    public string FormattedPrice
    {
        get { return formattedPrice; }
        set { formattedPrice = value; }
    }

    /// <summary>
    /// FormattedPrice is not written, so after deserialization it is null until set again.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(DefaultPriceAmountKey, (int)DefaultPriceAmount);
        info.AddValue(DiscountKey, (int)Discount);
        // Currency is stored as the enum value itself, unlike the two amounts, which are cast to
        // int.
        info.AddValue(CurrencyKey, Currency);
    }
}

public class ShopItem : ISerializable, IStorageItem, IShopItem
{
    private const string AmountKey = "Amount";
    private const string UidKey = "Uid";
    private const string ItemUidKey = "ItemUid";
    private const string CurrentPriceKey = "CurrentPrice";
    private const string FlagsKey = "Flags";

    private string uid;
    private string itemUid;
    private Price currentPrice;
    private ObscuredInt amount;
    private List<ShopItemFlag> flags;

    /// <summary>
    /// Reads the keys GetObjectData writes, with CurrentPrice and Flags stored as nested values.
    /// </summary>
    private ShopItem(SerializationInfo info, StreamingContext context)
    {
        Amount = (int) info.GetValue(AmountKey, typeof (int));
        Uid = (string) info.GetValue(UidKey, typeof (string));
        ItemUid = (string) info.GetValue(ItemUidKey, typeof (string));
        CurrentPrice = (Price) info.GetValue(CurrentPriceKey, typeof (Price));
        Flags = (List<ShopItemFlag>) info.GetValue(FlagsKey, typeof (List<ShopItemFlag>));
    }

    public List<ShopItemFlag> Flags
    {
        get { return flags; }
        set { flags = value; }
    }

    public ObscuredInt Amount
    {
        get { return amount; }
        set { amount = value; }
    }

    public string Uid
    {
        get { return uid; }
        set { uid = value; }
    }

    public string ItemUid
    {
        get { return itemUid; }
        set { itemUid = value; }
    }

    public Price CurrentPrice
    {
        get { return currentPrice; }
        set { currentPrice = value; }
    }

    /// <summary>
    /// Linear search of Flags; Flags must have been set first, as deserialization does.
    /// </summary>
    public bool IsHasFlag(ShopItemFlag flag)
    {
        return flags.Contains(flag);
    }

    public ShopItem()
    {
        
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(AmountKey, (int)Amount);
        info.AddValue(UidKey, Uid);
        info.AddValue(ItemUidKey, ItemUid);
        info.AddValue(CurrentPriceKey, CurrentPrice);
        info.AddValue(FlagsKey, Flags);
    }
}
