/*
 * Keeps a customer smiling and makes it wink now and then. On enable it sets the animator's
 * EmojiState integer to 1 and picks a random wink interval between 3 and 8 seconds. After that,
 * every Update adds frame time and fires the Wink trigger each time the interval passes. It always
 * returns Running.
 */
using UnityEngine;
using BehaviourMachine;

public class CustomerSmileNode : ActionNode {

	private CustomerController customerController;

	private int cachedEmojiStateHash = Animator.StringToHash("EmojiState");
	private int cachedWinkStateHash = Animator.StringToHash("Wink");

	private float currentWinkDelay;
	private float targetWinkDelay = 1f;

	public override Status Update() {

		// The timer goes back to zero after each wink, so the same interval repeats: with an
		// interval of 5, winks come at about 5, 10 and 15 seconds.
		if(currentWinkDelay < targetWinkDelay) {
			currentWinkDelay += Time.deltaTime;
			if(currentWinkDelay >= targetWinkDelay) {
				currentWinkDelay = 0f;
				Wink();
			}
		}

		return Status.Running;
	}

	public override void Awake () {
		customerController = self.GetComponent<CustomerController>();
	}

	public override void OnEnable() {
		customerController.CurrentAnimator.SetInteger(cachedEmojiStateHash, 1);
		currentWinkDelay = 0f;
		targetWinkDelay = Random.Range(3f, 8f);
	}

	public override void OnDisable() {

	}

	public virtual void Wink() {
		customerController.CurrentAnimator.SetTrigger(cachedWinkStateHash);
	}
}
