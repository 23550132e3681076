/// <summary>
/// Service accessor whose Current property is a shortcut to the manager's loaded profile.
/// </summary>
public class ProfileService : IWService<ProfileService, IProfileManager>
{
    public static UserProfile Current
    {
        get { return Instance.Manager.Profile; }
    }
}
