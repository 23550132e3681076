/*
 * Carries the session controller and the dead-dialog and progress callbacks that the in-game
 * revive controller fires.
 */
using System;

public class UIReviveInGameWindowModel : IWWindowModel 
{
    public GameSessionController CurrentGameSessionController { get; set; }
    public System.Action OnShowDeadDialogEvent { get; set; }
    public System.Action<float> OnReviveProgressUpdateEvent { get; set; }
}
