/// <summary>
/// Holds a single storage item uid constant, TaxiItem.
/// </summary>
public class StorageItemType
{
    public const string TaxiItem = "taxi.item";
}
