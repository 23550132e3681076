/*
 * Switches the street back to the profile's selected unit and carries over the current unit's data
 * and active state. On enable, it skips dead units, asks the street controller for the selected
 * unit, and when a different controller comes back it copies the unit, restarts it, and enables
 * the state with the same name. The bonus controller then goes back to the pool.
 */
using BehaviourMachine;
using UnityEngine;

public class ReplaceUnitBackNode : ActionNode
{
	private BonusController bonusController;

	public override Status Update()
	{
		return Status.Success;
	}

	public override void Awake()
	{
		bonusController = self.GetComponent<BonusController>();
	}

	public override void OnEnable()
	{
		SwapUnitBack();
	}

	public override void OnDisable()
	{
	
	}

	protected virtual void SwapUnitBack()
	{
		UnitController currentUnitController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController;
		if(currentUnitController.CurrentUnit.IsDead)
		{
			return;
		}

		// The current state's name is read before the swap, so the new unit's machine can be put
		// in the matching state.
		string enabledStateName = currentUnitController.CurrentStateMachine.enabledState.stateName;

		UnitController nextUnitController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.UpdateUnit(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit);

		if(nextUnitController == currentUnitController)
		{
			// When the selected unit is already active, nothing is copied and the bonus controller
			// is not returned to the pool.
			return;
		}

		// The new controller gets a copy of the unit data, and RestartUnit is called after that
		// copy is assigned.
		nextUnitController.CurrentUnit = currentUnitController.CurrentUnit.Clone() as Unit;
		nextUnitController.RestartUnit();
		StateMachine nextStateMachine = nextUnitController.CurrentStateMachine;
		InternalStateBehaviour internalStateBehaviour = null;

		// The loop does not stop at the first match, so the last state with that name wins. If no
		// state matches, null is passed to EnableState.
		foreach(InternalStateBehaviour state in nextStateMachine.states)
		{
			if(state.stateName == enabledStateName)
			{
				internalStateBehaviour = state;
			}
		}

		nextStateMachine.EnableState(internalStateBehaviour);
		IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(bonusController);
	}

	public override void Start()
	{

	}

	public override void End()
	{

	}
}
