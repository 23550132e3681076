/// <summary>
/// Service entry that binds UnitsService to an IUnitsStorageManager through IWService.
/// </summary>
public class UnitsService : IWService<UnitsService, IUnitsStorageManager> {}
