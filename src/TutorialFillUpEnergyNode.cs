/*
 * Tutorial step that resumes time and waits for the current unit's energy to get close enough to
 * its maximum, then raises the completion event. Releasing the touch on the game field raises the
 * failure event instead. OnEnable listens for game-field touch events and eases Time.timeScale up
 * to 1 over two seconds. OnDisable stops listening, kills that tween and freezes time at 0. The
 * street controller cached in Awake supplies the unit that both Update and the touch-up handler
 * read and change.
 */
using DG.Tweening;
using UnityEngine;
using BT = BehaviourMachine;

public class TutorialFillUpEnergyNode : BehaviourMachine.ActionNode
{
    #region Inspector

    [SerializeField]
    public BehaviourMachine.FsmEvent onCompleteEvent;

    [SerializeField]
    public BehaviourMachine.FsmEvent onFailedEvent;
    
    #endregion

    #region Fields

    private StreetController streetController;

    #endregion
    
    
    public TutorialFillUpEnergyNode()
    {
        
    }

    public override BT.Status Update()
    {
        // Passes when the absolute gap between energy and MaxEnergy is under MaxEnergy / 1.5. With
        // MaxEnergy 30 the bound is 20: energy 12 leaves a gap of 18 and completes, while energy
        // 10 leaves exactly 20 and does not, because the test is strict.
        if (Mathf.Abs(streetController.CurrentUnitController.CurrentUnit.Energy -
                      streetController.CurrentUnitController.CurrentUnit.MaxEnergy) <
            streetController.CurrentUnitController.CurrentUnit.MaxEnergy / 1.5f)
        {
            ToRun();
        }

        // Ready is returned whatever the check found, so leaving this step depends on the events
        // sent.
        return (BT.Status.Ready);
    }

    public override void Awake()
    {
        streetController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController;
    }

    public override void OnEnable()
    {
        EventDispatcher.Instance.AddListener<TouchDownGameFieldEvent>(OnTouchDownGameFieldEventHandler);
        EventDispatcher.Instance.AddListener<TouchUpGameFieldEvent>(OnTouchUpGameFieldEventHandler);
        
        DOTween.Kill(self);
        DOTween.To(()=> Time.timeScale, x=> Time.timeScale = x, 1f, 2f).SetEase(Ease.OutCubic).SetId(self);
    }

    public override void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<TouchDownGameFieldEvent>(OnTouchDownGameFieldEventHandler);
        EventDispatcher.Instance.RemoveListener<TouchUpGameFieldEvent>(OnTouchUpGameFieldEventHandler);
        DOTween.Kill(self);
        // Time stays frozen after this step ends; TutorialRunNode's OnEnable is one place that
        // eases it back to 1.
        Time.timeScale = 0;
    }

    public override void Start()
    {
        
    }

    public override void End()
    {
        
    }
    
    
    
    #region API

    #endregion
    
    #region Handlers

    protected virtual void OnTouchDownGameFieldEventHandler(TouchDownGameFieldEvent touchDownGameFieldEvent)
    {
        
    }

    protected virtual void OnTouchUpGameFieldEventHandler(TouchUpGameFieldEvent touchUpGameFieldEvent)
    {
        // Releasing the touch drains one frame's worth of EnergyDownSpeed and then reports
        // failure. Unscaled time keeps the drain applying even while time is slowed or frozen.
        streetController.CurrentUnitController.CurrentUnit.Energy -= streetController.CurrentUnitController.CurrentUnit.EnergyDownSpeed * Time.unscaledDeltaTime;
        
        blackboard.SendEvent(onFailedEvent.id);
    }

    protected virtual void ToRun()
    {
        blackboard.SendEvent(onCompleteEvent.id);
    }

    #endregion
}
