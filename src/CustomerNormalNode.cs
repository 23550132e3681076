/*
 * The normal-mood state for a customer. On entry it sets the EmojiState animator parameter to 0
 * and picks a random wink interval of 3 to 8 seconds. Each tick adds the frame time and fires the
 * Wink trigger whenever the interval elapses.
 */
using UnityEngine;
using BehaviourMachine;

public class CustomerNormalNode : ActionNode {

    #region Fields
    private CustomerController customerController;
    private int cachedEmojiStateHash = Animator.StringToHash("EmojiState");
    private int cachedWinkStateHash = Animator.StringToHash("Wink");

    private float currentWinkDelay;
    private float targetWinkDelay = 1f;
    #endregion

    #region StateMethods
    public override BehaviourMachine.Status Update() {
        if (currentWinkDelay < targetWinkDelay) {
            currentWinkDelay = currentWinkDelay + Time.deltaTime;
            // The timer restarts at 0 but the interval is kept, so a roll of 5 s winks every 5 s
            // until the next OnEnable picks a new one.
            if (currentWinkDelay >= targetWinkDelay) {
                currentWinkDelay = 0f;
                Wink();
            }
        }
        return Status.Running;
    }

    public override void Awake() {
        customerController = self.GetComponent<CustomerController>();
    }

    public override void OnEnable() {
        customerController.CurrentAnimator.SetInteger(cachedEmojiStateHash, 0);
        currentWinkDelay = 0f;
        targetWinkDelay = UnityEngine.Random.Range(3f, 8f);
    }

    public override void OnDisable() {
    }
    #endregion

    public virtual void Wink() {
        customerController.CurrentAnimator.SetTrigger(cachedWinkStateHash);
    }
}
