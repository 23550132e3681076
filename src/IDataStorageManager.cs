/// <summary>
/// Exposes a storage type as a plain integer.
/// </summary>
public interface IDataStorageManager
{
    int StorageType { get; }
}
