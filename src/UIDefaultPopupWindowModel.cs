using UnityEngine;

/// <summary>
/// Класс модели UIDefaultPopupWindow.
/// </summary>
public class UIDefaultPopupWindowModel : IWWindowModel
{
    #region Events

    #endregion

    #region Fields

    #endregion

    #region Properties

    #endregion

    #region Methods

    #endregion
}
