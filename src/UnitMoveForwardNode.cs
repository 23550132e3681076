/*
 * Runs a unit along its route street by street. Start routes it to TargetPosition, and each Update
 * drains energy, accelerates and moves it. On arrival it advances to the next street and calls
 * CrossStreet, which does nothing here and can be overridden. End turns the run animation off.
 */
using BehaviourMachine;

public class UnitMoveForwardNode: ActionNode
{
    private UnitController unitController;

    public UnitController UnitController
    {
        get
        {
            return unitController;
        }
    }


    public override Status Update()
    {
        
        unitController.CurrentUnit.Energy -= UnityEngine.Time.deltaTime * unitController.CurrentUnit.EnergyDownSpeed;
        unitController.CurrentUnit.Speed += UnityEngine.Time.deltaTime * 100;
        unitController.RootAnimator.speed = unitController.CurrentUnit.Speed / unitController.CurrentUnit.MaxSpeed * 2;
        unitController.RootAnimator.SetBool("Running", true);
        unitController.Move();

       
        // Arrival is checked after Move, so reaching the target is handled on the same frame.
        if(unitController.IsReachedPosition())
        {
            unitController.ToNextStreet();
            CrossStreet();
        }

        return Status.Success;
    }

    public virtual void CrossStreet()
    {

    }

	public override void Awake()
    {
        unitController = self.GetComponent<UnitController>();
    }

    public override void OnEnable()
    {
       
    }

    public override void OnDisable()
    {
        
    }

    public override void Start()
    {
        BeginRun();
    }

    public override void End()
    {
        EndRun();
    }

    protected virtual void BeginRun()
    {
        unitController.SetRoute(unitController.TargetPosition);
        unitController.RootAnimator.SetBool("Running", true);
    }

    protected virtual void EndRun()
    {
        // The animator is reset only when it reports being initialized; otherwise EndRun changes
        // nothing.
        if (unitController.RootAnimator.isInitialized)
        {
            unitController.RootAnimator.SetBool("Running", false);
            unitController.RootAnimator.speed = 1;
        }
    }
}
