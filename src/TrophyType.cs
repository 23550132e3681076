/// <summary>
/// Lists trophy types; Coin, with value 0, is the only one.
/// </summary>
public enum TrophyType
{
    Coin
}
