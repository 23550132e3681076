/*
 * Swaps the active unit for replaceUnitType when the state starts and keeps the unit's position,
 * data and active state. Unlike the swap-back node, it copies the world position, does not call
 * RestartUnit, and leaves the bonus controller out of the pool.
 */
using BehaviourMachine;
using UnityEngine;

public class ReplaceUnitNode : ActionNode
{
	[SerializeField]
	public UnitType replaceUnitType;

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
		
	}

	public override void OnDisable()
	{
	
	}

	public override void Start()
	{
		UnitController currentUnitController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController;
		// Dead units are not replaced.
		if(currentUnitController.CurrentUnit.IsDead)
		{
			return;
		}

		string enabledStateName = currentUnitController.CurrentStateMachine.enabledState.stateName;

		UnitController nextUnitController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.UpdateUnit(replaceUnitType);

		if(nextUnitController == currentUnitController)
		{
			return;
		}

		// The position is copied first so the new unit appears where the old one was.
		nextUnitController.CachedTransform.position = currentUnitController.CachedTransform.position;
		nextUnitController.CurrentUnit = currentUnitController.CurrentUnit.Clone() as Unit;
		StateMachine nextStateMachine = nextUnitController.CurrentStateMachine;
		InternalStateBehaviour internalStateBehaviour = null;

		// The last state with a matching name is kept. If none matches, internalStateBehaviour
		// stays null.
		foreach(InternalStateBehaviour state in nextStateMachine.states)
		{
			if(state.stateName == enabledStateName)
			{
				internalStateBehaviour = state;
			}
		}

		nextStateMachine.EnableState(internalStateBehaviour);
	}

	public override void End()
	{
		
	}
}
