using UnityEngine;

/// <summary>
/// Класс модели UIDeliveredRewardWindow.
/// </summary>
public class UIDeliveredRewardWindowModel : IWWindowModel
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
