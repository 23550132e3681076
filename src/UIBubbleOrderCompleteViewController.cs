/*
 * Bubble shown when an order is complete. Its two button handlers each perform one game action and
 * then hide the bubble.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Класс контроллера подсказки для UIBubbleOrderCompleteViewController.
/// </summary>
public class UIBubbleOrderCompleteViewController : UIBubbleUnitMassageViewController
{
    #region Methods

    public virtual void OnFreeRunButtonEvent()
    {
        // Raises the same event a finger lifting off the game field would, then closes the bubble.
        EventDispatcher.Instance.Raise(new TouchUpGameFieldEvent());
        this.HideBubble();
    }

    public virtual void OnDoneButtonEvent()
    {
        var session = IWService<GameSessionService, GameSessionController>.Instance.Manager;
        // Ends the active game session before hiding, so the bubble closes after the session has
        // stopped.
        session.StopSession();

        this.HideBubble();
    }

    #endregion
}
