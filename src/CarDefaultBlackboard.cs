/*
 * Holds global blackboard indices for car events, each looked up by name once when the class is
 * first used.
 */
using BehaviourMachine;

public class CarDefaultBlackboard : Blackboard
{
    /// <summary>
    /// The indices depend on the names in the global blackboard, so renaming an entry there changes
    /// what these fields hold.
    /// </summary>
    public static readonly int InteractionSource = GlobalBlackboard.FindIndex("Source");
    public static readonly int InteractionTarget = GlobalBlackboard.FindIndex("Target");
    public static readonly int OnDeadUnit = GlobalBlackboard.FindIndex("OnUnitDead");
    public static readonly int OnReviveUnit = GlobalBlackboard.FindIndex("OnUnitRevived");
    public static readonly int OnDestroied = GlobalBlackboard.FindIndex("Destroied");
    public static readonly int OnInteract = GlobalBlackboard.FindIndex("Interact");
}
