 /*
  * Holds one currency balance along with its spent, bought and earned totals, all stored as
  * ObscuredInt. It is serialized through ISerializable as plain ints under the key constants
  * below. The private constructor is the deserialization path, and GetObjectData writes the same
  * keys that constructor reads.
  */
 using System;
using System.Runtime.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]

public class Cash : ISerializable
{
    
    /// <summary>
    /// These strings name the stored values, so changing one stops existing saved data from being
    /// read back into that field.
    /// </summary>
    private const string AmountKey = "Amount";
    private const string SpentAmountKey = "SpentAmountKey";
    private const string BoughtAmountKey = "BoughtAmountKey";
    private const string EarnedAmountKey = "EarnedAmountKey";
    private const string CurrencyKey = "Currency";

    private Currency currency;
    private ObscuredInt amount;
    private ObscuredInt spentAmount;
    private ObscuredInt boughtAmount;
    private ObscuredInt earnedAmount;

    public Cash()
    {
    }

    private Cash(SerializationInfo info, StreamingContext context)
    {
        // Fields are read in order. A missing key throws SerializationException, which is caught
        // here, so that field and every field after it keep their defaults.
        try
        {
            Amount = (int)info.GetValue(AmountKey, typeof(int));
            SpentAmount = (int)info.GetValue(SpentAmountKey, typeof(int));
            BoughtAmount = (int)info.GetValue(BoughtAmountKey, typeof(int));
            EarnedAmount = (int)info.GetValue(EarnedAmountKey, typeof(int));
            // Currency is read as a Currency, then cast to int and back, which matches the enum
            // value GetObjectData writes.
            Currency = (Currency)(int)info.GetValue(CurrencyKey, typeof (Currency));
        }
        catch (SerializationException)
        {
            
        }
    }

    public ObscuredInt EarnedAmount
    {
        get { return earnedAmount; }
        set { earnedAmount = value; }
    }

    public ObscuredInt BoughtAmount
    {
        get { return boughtAmount; }
        set { boughtAmount = value; }
    }

    public ObscuredInt SpentAmount
    {
        get { return spentAmount; }
        set { spentAmount = value; }
    }

    public Currency Currency
    {
        get { return currency; }
        set { currency = value; }
    }

    public ObscuredInt Amount
    {
        get { return amount; }
        set { amount = value; }
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(AmountKey, (int)Amount);
        info.AddValue(SpentAmountKey, (int)SpentAmount);
        info.AddValue(BoughtAmountKey, (int)BoughtAmount);
        info.AddValue(EarnedAmountKey, (int)EarnedAmount);
        info.AddValue(CurrencyKey, Currency);
    }
}
