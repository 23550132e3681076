/*
 * Moves a unit toward whatever route was last set on its controller, accelerating by 100 speed per
 * second and scaling the run animation to the speed. On arrival it stops the unit and resets the
 * animator. It raises no events and sends none to the blackboard.
 */
using BehaviourMachine;

public class UnitManualNode: ActionNode
{
	private UnitController unitController;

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

    public override Status Update()
    {
        if(unitController.IsReachedPosition())
        {
            unitController.Stop();
            unitController.RootAnimator.SetBool("Running", false);
            unitController.RootAnimator.speed = 1;
        }
        else
        {
            unitController.RootAnimator.SetBool("Running", true);
            unitController.CurrentUnit.Speed += UnityEngine.Time.deltaTime * 100;
            unitController.RootAnimator.speed = unitController.CurrentUnit.Speed / unitController.CurrentUnit.MaxSpeed * 2;
            unitController.Move();
        }

        return Status.Success;
    }

    public override void Start(){

    }

    public virtual void ToRunState()
    {
        
    }

}
