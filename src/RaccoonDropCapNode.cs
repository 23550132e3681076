/*
 * Drops a cap object beside a unit when the node starts and deactivates it when the node ends. The
 * instance is taken from the pool on the first start and reused on every later start. Its spot is
 * worked out from the last damage sender.
 */
using BehaviourMachine;
using UnityEngine;
using DG.Tweening;

public class RaccoonDropCapNode: ActionNode
{
    public Transform capPrefab;

    private Transform cachedCapInstance;

	private UnitController unitController;

    
    public override Status Update()
    {
        return Status.Success;
    }

    public override void Start()
    {
        base.Start();

        unitController = self.GetComponent<UnitController>();

        Create();
        Launch();

    }

    public override void End(){
        base.End();

        Hide();
    }

    protected virtual void Hide()
    {
        if(cachedCapInstance != null)
        {
            cachedCapInstance.gameObject.SetActive(false);
        }
    }

    protected virtual void Create()
    {
        if(cachedCapInstance == null)
        {
            cachedCapInstance = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform>(capPrefab, true); 
        }
    }

    protected virtual void Launch()
    {
        cachedCapInstance.gameObject.SetActive(true);

        cachedCapInstance.position = unitController.CachedTransform.position;

        Vector2 direction = Vector2.zero;
        if(unitController.LastRecivedDamage.Sender != null)
        {
            direction = (unitController.CachedRigidbody2D.position - (Vector2)unitController.LastRecivedDamage.Sender.position).normalized;
        }
        // The knock-back direction is turned 60 degrees clockwise, and the cap is placed 1 unit
        // along it, so (1,0) gives about (0.5,-0.87). With no sender the direction stays zero and
        // the cap lands on the unit.
        Vector2 rotatedDirection = Quaternion.Euler(0,0,-60) * direction;
        Vector2 endPosition = (Vector2)cachedCapInstance.position + rotatedDirection * 1;
        cachedCapInstance.position = endPosition;
    }
}
