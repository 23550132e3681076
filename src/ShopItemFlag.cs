/// <summary>
/// Flags a shop item can carry: Best or Popular.
/// </summary>
public enum ShopItemFlag
{
    Best,
    Popular
}
