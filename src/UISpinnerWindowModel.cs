/// <summary>
/// Empty window model that the spinner controller creates for its window.
/// </summary>
public class UISpinnerWindowModel : IWWindowModel
{	
}
