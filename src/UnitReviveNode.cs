/*
 * Revives a unit as soon as its node is enabled. It restarts the unit, fires the Revive trigger
 * when an animator exists, and sends FINISHED at once, so all the work happens on enable.
 */
using BehaviourMachine;
using UnityEngine;

public class UnitReviveNode: ActionNode
{
    private UnitController unitController;

    public override void Awake()
    {
        unitController = self.GetComponent<UnitController>();
    }

	public override Status Update()
    {
        return Status.Success;
    }

    public override void OnEnable()
    {
        unitController.RestartUnit();

        if(unitController.RootAnimator != null)
        {
            unitController.RootAnimator.SetTrigger("Revive");
        }

        blackboard.SendEvent(GlobalBlackboard.FINISHED);
    }
}
