/// <summary>
/// An item identified for purchase by its uid string.
/// </summary>
public interface IPurchaseableItem
{
    string Uid { get; }
}
