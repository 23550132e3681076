/*
 * Holds the revive window's game session and the callbacks its controller uses to drive the
 * countdown, button drop and revive in the view.
 */
using System;
using UnityEngine;

public class UIReviveDefaultWindowModel : IWWindowModel 
{
    public System.Action<int> OnReviveCooldownUpdateEvent { get; set; }
    public System.Action<Transform> OnDropButtonsEvent { get; set; }
    public GameSession CurrentGameSession { get; set; }
    public System.Action OnUnitReviveEvent { get; set; }
}
