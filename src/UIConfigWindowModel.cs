using UnityEngine;

/// <summary>
/// Класс модели окна UIConfigWindow.
/// </summary>
public class UIConfigWindowModel : IWWindowModel
{
}
