/*
 * Debug controls for the config window that change game state directly. One tops up player
 * experience so the current level is complete. The other marks the active order as fully
 * delivered.
 */
using UnityEngine;

/// <summary>
/// Класс контроллера окна Config.
/// </summary>
public class UIConfigWindowController : IWWindowController
{
    #region Methods

    /// <summary>
    /// Создает модель окна UIConfigWindow.
    /// </summary>
    /// <returns>Возвращает экземпляр созданной модели (UIConfigWindowModel).</returns>
    public override IWWindowModel CreateModel()
    {
        var model = new UIConfigWindowModel();
        return model;
    }

    public override void UpdateWindow(IWUIWindow window)
    {
        base.UpdateWindow(window);
    }

    public void AddLevel()
    {
        // Adds exactly the missing experience, e.g. target 100 and current 70 adds 30, so the
        // player reaches the level target.
        var playerLevel = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel;
        IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.CurrentPlayerLevel.AddExp(playerLevel.TargetExp - playerLevel.CurrentExp, false);
    }

    public void CompleteCurrentOrder()
    {
        // Only acts when a session manager exists; it sets the order's street count equal to its
        // target.
        if (IWService<GameSessionService, GameSessionController>.Instance.Manager != null)
            IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.CurrentStreetsAmount = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.TargetStreetsAmount;
    }

    #endregion
}
