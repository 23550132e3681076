/*
 * On entry, swaps the street's current unit for the profile's selected unit while keeping its
 * place. The new controller takes the old one's position, a Clone of its Unit data, and the state
 * with the same name. Nothing changes if the current unit is dead or if the swap returns the same
 * controller.
 */
using UnityEngine;
using BehaviourMachine;

public class RobotWaitngNode : ActionNode {

    #region Fields
    private UnitController unitController;
    private bool isReachedPosition;

    private UnitReadyForRunEvent cachedUnitReadyForRunEvent;
    #endregion

    #region Methods
    public override void Awake() {
        this.unitController = self.GetComponent<UnitController>();
        cachedUnitReadyForRunEvent = new UnitReadyForRunEvent();
        cachedUnitReadyForRunEvent.CurrentUnitController = this.unitController;
    }

    public override void OnEnable() {
        UnitController preUnitController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController;
        if (preUnitController.CurrentUnit.IsDead) {
            return;
        }

        // This is read before UpdateUnit, which can replace the street's current controller and
        // with it the state to copy.
        string beforeState = preUnitController.CurrentStateMachine.enabledState.stateName;
        UnitController currentUnitController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.UpdateUnit(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit);
        if (currentUnitController == preUnitController) {
            return;
        }

        // The new unit appears exactly where the old one stood.
        currentUnitController.CachedTransform.position = preUnitController.CachedTransform.position;
        currentUnitController.CurrentUnit = preUnitController.CurrentUnit.Clone() as Unit;

        StateMachine stateMachine = currentUnitController.CurrentStateMachine;
        InternalStateBehaviour targetState = null;
        // States are matched by stateName. If several share the name the last one wins, and with
        // no match targetState stays null when it is passed to EnableState.
        foreach(InternalStateBehaviour internalStateBehaviour in stateMachine.states) {
            if(internalStateBehaviour.stateName == beforeState) {
                targetState = internalStateBehaviour;
            }
        }

        stateMachine.EnableState(targetState);
    }

    public override void OnDisable() {
    }

    public override Status Update() {
        return Status.Running;
    }

    public override void Start() {
    }
    #endregion
}
