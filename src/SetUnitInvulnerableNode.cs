/*
 * Makes the active street's current unit invulnerable when the node starts. Update returns Success
 * on every call, so the node finishes at once.
 */
using BehaviourMachine;
using UnityEngine;

public class SetUnitInvulnerableNode : ActionNode 
{
    public override Status Update () 
    {
        return Status.Success;
    }

    public override void Awake () 
    {
    }

    public override void OnEnable () 
    {
    }

    public override void OnDisable () 
    {
    }

    public override void Start () 
    {
        var unit = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController
            .CurrentUnitController;
        unit.CurrentUnit.IsInvulnerable = true;
    }
}
