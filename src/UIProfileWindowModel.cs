/// <summary>
/// Empty model type created by the profile window controller.
/// </summary>
public class UIProfileWindowModel : IWWindowModel
{
}
