/// <summary>
/// Declares no members; IWService is closed over DataStorageService and DataStorage.
/// </summary>
public class DataStorageService : IWService<DataStorageService, DataStorage>
{
}
