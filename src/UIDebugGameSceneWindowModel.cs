using UnityEngine;

/// <summary>
/// Класс модели окна UIDebugGameSceneWindow.
/// </summary>
public class UIDebugGameSceneWindowModel : IWWindowModel
{
    /// <summary>
    /// Time scale factor between 0 and 1.
    /// </summary>
    public float SlowScaleCoef { get; set; }
}
