/*
 * Keeps the current unit invulnerable between this state's Start and End.
 */
using BehaviourMachine;

public class RobotInvulnerableNode : ActionNode
{
	private UnitController unitController;

	public override Status Update()
	{
		return Status.Running;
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
		unitController.CurrentUnit.IsInvulnerable = true;
	}

	public override void End()
	{
		// Clearing the flag here pairs with Start; leaving the state any other way keeps the unit
		// invulnerable.
		unitController.CurrentUnit.IsInvulnerable = false;
	}
}
