/// <summary>
/// Empty base model that controllers create and views receive.
/// </summary>
public class IWWindowModel
{
}
