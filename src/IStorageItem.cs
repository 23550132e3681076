/// <summary>
/// Declares a stored item, known only by its string uid.
/// </summary>
public interface IStorageItem
{
    string Uid { get; }
}
