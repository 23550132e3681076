/*
 * The forward-move behaviour for the robot unit, built on the base move node. It plays the move
 * sound at a lower pitch while running and stops it when the run ends. After each street it stops
 * the unit and, once the order's street target is reached, sends the waiting event.
 */
using UnityEngine;
using BehaviourMachine;

public class RobotMoveForward : UnitMoveForwardNode {

    #region Properties
    [SerializeField]
    public FsmEvent onWaitingEvent;
    #endregion

    #region Methods
    public override void CrossStreet() {
        base.CrossStreet();
        UnitController.Stop();
        // Using >= means that reaching or passing the target street count both trigger the wait.
        if(IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.CurrentStreetsAmount >= IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveSession.CurrentOrder.TargetStreetsAmount) {
            blackboard.SendEvent(onWaitingEvent.id);
        }
    }

    protected override void BeginRun() {
        base.BeginRun();

        var playingSound = IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("sound.robot.move", true);
        playingSound.CurrentAudioSource.pitch = 0.8f;
    }

    protected override void EndRun() {
        base.EndRun();

        // The sound is stopped by the same name it was started with in BeginRun, so the two
        // strings must match.
        IWService<NSAudioService, IWAudioManager>.Instance.Manager.StopSound("sound.robot.move");
    }
    #endregion
}
