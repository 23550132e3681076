/*
 * The sad-mood state for a customer: entering it sets the EmojiState animator parameter to 2, and
 * it reports Running every tick, so it lasts until the state machine switches away.
 */
using UnityEngine;
using BehaviourMachine;

public class CustomerSadNode : ActionNode {

    #region Fields
    private CustomerController customerController;
    private int cachedEmojiStateHash = Animator.StringToHash("EmojiState");
    #endregion

    #region StateMethods
    public override Status Update() {
        return Status.Running;
    }

    public override void Awake() {
        customerController = self.GetComponent<CustomerController>();
    }

    public override void OnEnable() {
        customerController.CurrentAnimator.SetInteger(cachedEmojiStateHash, 2);
    }

    public override void OnDisable() {
    }
    #endregion
}
