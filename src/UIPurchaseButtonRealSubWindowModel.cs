/// <summary>
/// Empty model type created by the real-purchase button sub-window.
/// </summary>
public class UIPurchaseButtonRealSubWindowModel : IWWindowModel
{
}
