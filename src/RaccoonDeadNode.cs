/*
 * Plays a unit's death. On start it fires the Dead trigger, slides the body away from the sender
 * of the last damage, and stops the unit. Between Start and End it listens for a revive event.
 * That event refills health to MaxHealth and sends OnUnitReviveEventId through the blackboard.
 */
using BehaviourMachine;
using UnityEngine;
using DG.Tweening;

public class RaccoonDeadNode : ActionNode
{
    public static int OnUnitReviveEventId = 1158381126;

	private UnitController unitController;

    private float distanceMove = 1f;
    
	public override Status Update()
    {
        return Status.Success;
    }

	public override void Start(){
        base.Start();

        EventDispatcher.Instance.AddListener<UnitReviveEvent>(OnUnitReviveEventHandler);

        unitController = root.self.GetComponent<UnitController>();
        unitController.RootAnimator.SetTrigger("Dead");
        // Анимация со смещением
        if(unitController.LastRecivedDamage.Sender != null)
        {
            // The direction points from the damage sender to the unit. For example, a unit at
            // (0,0) with the sender at (-3,0) gives (1,0), so the body eases to (1,0) over 0.8
            // seconds.
            Vector2 direction = (unitController.CachedRigidbody2D.position - (Vector2)unitController.LastRecivedDamage.Sender.position).normalized;
            Vector2 result = unitController.CachedRigidbody2D.position + direction * distanceMove;
            unitController.CachedRigidbody2D.DOMove(result, 0.8f).SetEase(Ease.OutExpo);
        }
        
        

        unitController.Stop();

    }

    public override void End(){
        base.End();

        EventDispatcher.Instance.RemoveListener<UnitReviveEvent>(OnUnitReviveEventHandler);
    }

    protected virtual void OnUnitReviveEventHandler(UnitReviveEvent unitReviveEvent)
    {
        unitController.UpdateHealth(unitController.CurrentUnit.MaxHealth);
        blackboard.SendEvent(OnUnitReviveEventId);
        
    }
}
