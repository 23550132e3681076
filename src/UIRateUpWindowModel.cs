/// <summary>
/// Popup model type used by the rate-up window; it adds no fields.
/// </summary>
public class UIRateUpWindowModel : UIPopupWindowModel
{
}
