/*
 * Spawns a carnival object from the pool and shows it at a fixed position. Start calls Create and
 * then Show. Create makes the pooled instance only when none is cached, and Show activates it and
 * resets its position on every start. End calls Hide, whose body is empty.
 */
using BehaviourMachine;
using UnityEngine;

public class SpawnCarnivalNode : ActionNode 
{
    [SerializeField]
    public Transform carnivalPrefab;

    [SerializeField]
    public Vector2 spawnPosition;
    private BonusController bonusController;
    private Transform carnivalInstance;

    public override Status Update () 
    {
        return Status.Running;
    }

    public override void Awake () 
    {
        this.bonusController = base.self.GetComponent<BonusController>();
    }

    public override void OnEnable () 
    {
    }

    public override void OnDisable () 
    {
    }

    public override void Start () 
    {
        Create ();
        Show ();
    }

    public override void End () 
    {
        Hide ();
    }
    public virtual void Create()
    {
        if (carnivalInstance == null)
        {
            carnivalInstance = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform>(carnivalPrefab, true);
            // The Vector2 converts to a position with z set to 0.
            carnivalInstance.position = spawnPosition;
            carnivalInstance.rotation = Quaternion.identity;
        }
    }

    public virtual void Show () 
    {
        carnivalInstance.gameObject.SetActive(true);
        // Placed again on each Show, so a reused instance starts from spawnPosition.
        carnivalInstance.position = spawnPosition;
    }

    public virtual void Hide () 
    {
    }
}
