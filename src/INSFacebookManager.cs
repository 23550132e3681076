/// <summary>
/// An interface whose body declares no members.
/// </summary>
public interface INSFacebookManager
{
}
