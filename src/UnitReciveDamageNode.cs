/*
 * While enabled, makes a unit invulnerable as soon as it takes damage and clears that at its next
 * street crossing. A hit therefore protects the unit until the next crossing.
 */
using BehaviourMachine;
using UnityEngine;

public class UnitReciveDamageNode: ActionNode
{
    private UnitController unitController;

	public override Status Update()
    {
        return Status.Success;
    }

    public override void Awake()
    {
        unitController = self.GetComponent<UnitController>();
    }

    public override void OnEnable()
    {
        EventDispatcher.Instance.AddListener<UnitCrossStreetEvent>(OnUnitCrossStreetEventHandler);
        EventDispatcher.Instance.AddListener<UnitReciveDamageEvent>(OnUnitReciveDamageEventHandler);
    }

    public override void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<UnitCrossStreetEvent>(OnUnitCrossStreetEventHandler);
        EventDispatcher.Instance.RemoveListener<UnitReciveDamageEvent>(OnUnitReciveDamageEventHandler);
    }

    protected virtual void OnUnitCrossStreetEventHandler(UnitCrossStreetEvent unitCrossStreetEvent)
    {
        unitController.CurrentUnit.IsInvulnerable = false;
    }

    protected virtual void OnUnitReciveDamageEventHandler(UnitReciveDamageEvent unitReciveDamageEvent)
    {
        // Repeated hits before a crossing just set the flag again; nothing counts them.
        unitController.CurrentUnit.IsInvulnerable = true;
    }
}
