/*
 * Plays a unit's jump and leaves it by one of two events. OnCompleteEvent is sent when the jump
 * animation state exits; waitingRunEvent is sent if the game field is touched down first.
 */
using BehaviourMachine;
using UnityEngine;

public class UnitJumpNode: ActionNode
{
	[UnityEngine.SerializeField]
    public FsmEvent OnCompleteEvent;

    [UnityEngine.SerializeField]
    public FsmEvent waitingRunEvent;

    private UnitController unitController;
    private UnitJumpAnimationBehaviour unitJumpAnimationBehaviour;

    private int cachedAnimatorHashJump = UnityEngine.Animator.StringToHash("Jump");

	public override void Awake()
    {
        unitController = self.GetComponent<UnitController>();
    }

    public override void Start()
    {
        // The trigger is set on each start, while the exit handler registered on enable reports
        // when the jump ends.
        unitController.RootAnimator.SetTrigger(cachedAnimatorHashJump);
    }

    public override Status Update()
    {
        return Status.Success;
    }

    public override void OnEnable()
    {
        EventDispatcher.Instance.AddListener<TouchDownGameFieldEvent>(OnTouchDownGameFieldEvent);
        // The animator's UnitJumpAnimationBehaviour is looked up on each enable and kept, so
        // OnDisable unsubscribes from the same instance.
        unitJumpAnimationBehaviour = unitController.RootAnimator.GetBehaviour<UnitJumpAnimationBehaviour>();
        unitJumpAnimationBehaviour.OnStateExitEvent += OnJumpAnimamtionStateExitEventHandler;
    }

    public override void OnDisable()
    {
         EventDispatcher.Instance.RemoveListener<TouchDownGameFieldEvent>(OnTouchDownGameFieldEvent);
         unitJumpAnimationBehaviour.OnStateExitEvent -= OnJumpAnimamtionStateExitEventHandler;
    }

    protected virtual void OnJumpAnimamtionStateExitEventHandler(AnimatorStateInfo animatorStateInfo)
    {
        blackboard.SendEvent(OnCompleteEvent.id);
    }

    protected virtual void OnTouchDownGameFieldEvent(TouchDownGameFieldEvent gameEvent)
    {
        ToWatingRunState();
    }

    public virtual void ToWatingRunState()
    {
        blackboard.SendEvent(waitingRunEvent.id);
    }

}
