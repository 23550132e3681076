/*
 * Makes a unit invulnerable when the node starts and clears the flag when the node ends. It also
 * clears the flag at any street crossing while the node is enabled.
 */
using BehaviourMachine;

public class UnitInvulnerableNode: ActionNode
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
    }

    public override void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<UnitCrossStreetEvent>(OnUnitCrossStreetEventHandler);
    }

    protected virtual void OnUnitCrossStreetEventHandler(UnitCrossStreetEvent unitCrossStreetEvent)
    {
        // Crossing a street ends the protection even while the node is still running.
        unitController.CurrentUnit.IsInvulnerable = false;
    }

    public override void Start()
    {
        unitController.CurrentUnit.IsInvulnerable = true;
    }

    public override void End()
    {
        unitController.CurrentUnit.IsInvulnerable = false;
    }

}
