/*
 * Heals a hurt unit in steps counted in street crossings rather than time. Taking damage starts a
 * countdown of HealthRegenDelay crossings if none is running. Each crossing while below MaxHealth
 * lowers it; at zero the unit gains HealthRegenAmount, and the countdown restarts if health is
 * still short.
 */
using BehaviourMachine;
using UnityEngine;

public class UnitHealthRegenerationNode: ActionNode
{
    private UnitController unitController;

    private int currentHealthRegenDelay;

	public override Status Update()
    {
        return Status.Success;
    }

    public override void Awake()
    {
        unitController = self.GetComponent<UnitController>();
        currentHealthRegenDelay = 0;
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
        // Example with HealthRegenDelay 2: damage sets the count to 2, the first crossing makes it
        // 1, and the second makes it 0 and heals. At full health the count is left untouched.
        if(unitController.CurrentUnit.Health < unitController.CurrentUnit.MaxHealth && currentHealthRegenDelay > 0)
        {
            currentHealthRegenDelay--;

            if(currentHealthRegenDelay <= 0)
            {
                unitController.UpdateHealth(unitController.CurrentUnit.Health + unitController.CurrentUnit.HealthRegenAmount);

                if(unitController.CurrentUnit.Health < unitController.CurrentUnit.MaxHealth)
                {
                    currentHealthRegenDelay = unitController.CurrentUnit.HealthRegenDelay;
                }
            }
        }
    }

    protected virtual void OnUnitReciveDamageEventHandler(UnitReciveDamageEvent unitReciveDamageEvent)
    {
        // Damage during a running countdown does not reset it.
        if(currentHealthRegenDelay <= 0)
        {
            currentHealthRegenDelay = unitController.CurrentUnit.HealthRegenDelay;
        }
    }
}
