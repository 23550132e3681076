/// <summary>
/// Binds LocalUserSettings as the manager type of the generic IWService base and adds no members.
/// </summary>
public class LocalUserSettignsService : IWService<LocalUserSettignsService, LocalUserSettings>
{
}
