/// <summary>
/// Empty model type created by the purchase button sub-window.
/// </summary>
public class UIPurchaseButtonSubWindowModel : IWWindowModel
{
}
