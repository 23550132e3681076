/*
 * Throws a pizza object from a unit when the node starts and deactivates it when the node ends.
 * Both steps are skipped once the current order is delivered. The pooled instance is created on
 * the first start and kept for later starts. Launch places it on the unit, then tweens it away
 * from the last damage sender.
 */
using System;
using BehaviourMachine;
using UnityEngine;
using DG.Tweening;

public class RaccoonDropPizzaNode: ActionNode
{
    public Transform pizzaPrefab;

    private Transform cachedPizzaInstance;

	private UnitController unitController;

    public override void Awake()
    {
        base.Awake();
    }

    public override Status Update()
    {
        return Status.Success;
    }

    public override void Start()
    {
        base.Start();

        unitController = self.GetComponent<UnitController>();

        GameSessionController gameSessionController = IWService<GameSessionService, GameSessionController>.Instance.Manager;

        // A missing session controller does not block the drop; only an existing session whose
        // current order is delivered does.
        if(gameSessionController != null
        && gameSessionController.ActiveSession.CurrentOrder.IsDelivered)
        {
            return;
        }

        Create();
        Launch();
    }

    public override void End()
    {
        base.End();

        GameSessionController gameSessionController = IWService<GameSessionService, GameSessionController>.Instance.Manager;

        // If the order has become delivered by the time the node ends, this check leaves the pizza
        // visible instead of hiding it.
        if(gameSessionController != null
        && gameSessionController.ActiveSession.CurrentOrder.IsDelivered)
        {
            return;
        }

        Hide();
    }

    protected virtual void Hide()
    {
        if(cachedPizzaInstance != null)
        {
            cachedPizzaInstance.gameObject.SetActive(false);
        }
    }

    protected virtual void Create()
    {
        if(cachedPizzaInstance == null)
        {
            cachedPizzaInstance = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform>(pizzaPrefab, true); 
        }
    }

    protected virtual void Launch()
    {
        cachedPizzaInstance.gameObject.SetActive(true);

        cachedPizzaInstance.position = unitController.CachedTransform.position;

        Vector2 direction = Vector2.zero;
        if(unitController.LastRecivedDamage.Sender != null)
        {
            direction = (unitController.CachedRigidbody2D.position - (Vector2)unitController.LastRecivedDamage.Sender.position).normalized;
        }
        // The rotation is a random 30 to 60 degrees counterclockwise and the distance is 2.5. For
        // example, direction (1,0) turned 45 degrees ends about (1.77,1.77) from the unit, reached
        // over 1 second.
        Vector2 rotatedDirection = Quaternion.Euler(0,0,UnityEngine.Random.Range(30f, 60f)) * direction;
        Vector2 endPosition = (Vector2)cachedPizzaInstance.position + rotatedDirection * 2.5f;
        cachedPizzaInstance.DOMove(endPosition, 1).SetEase(Ease.OutCubic);
        
    }
}
