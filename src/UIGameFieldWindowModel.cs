/*
 * Holds the state and callbacks shared between UIGameFieldWindowController and the field view: the
 * controller sets the active session and calls these actions when gameplay events arrive, and the
 * view assigns the actions it needs. Any action left null is skipped by the controller.
 */
using System;

public class UIGameFieldWindowModel : IWWindowModel
{
    public UnitController CurrentUnitController
    {
        get;
        set;
    }
    /// <summary>
    /// Set when a session starts; the taxi action reads its ActiveStreetController.
    /// </summary>
    public GameSessionController ActiveGameSessionController
    {
        get;
        set;
    }

    public Action<UnitController> OnUnitBeginRunEvent { get; set; }
    public Action<UnitController> OnSlowDownStartEvent { get; set; }
    public Action<UnitController> OnSlowDownProccessEvent { get; set; }
    public Action<UnitController> OnSlowDownEndEvent { get; set; }
    public Action<UnitController> OnUnitUpdateHealthEvent { get; set; }
    public Action<UnitController> OnUnitReciveDamageEvent { get; set; }
    public Action<UnitController> OnUnitDeadEvent { get; set; }
    public Action<UnitController> OnUnitCrossStreetEvent { get; set; }
    public Action OnUnitReviveEvent { get; set; }
    public Action<Trophy> OnGetTrophyEvent { get; set; }
    public Action<GameSessionController> OnGameSessionStartEvent { get; set; }
    public Action<RoadObjectController> OnLightingCarStartEvent { get; set; }
    public Action<RoadObjectController> OnLightingCarReadyEvent { get; set; }
    public Action OnGetTaxiEvent { get; set; }
    public Action<UnitController> OnShowUnitBubbleEvent { get; set; }

    /// <summary>
    /// Gets the number of seconds left and whether the countdown is still running; false comes only
    /// with 0, when the game unpauses.
    /// </summary>
    public Action<int, bool> OnCountdownEvent { get; set; }
}
