/*
 * Puddle interaction node: when a puddle trigger meets a car's front trigger, it fires the Launch
 * trigger on the owner's root animator.
 */
using UnityEngine;

public class PuddleWaitingNode : RoadObjectInteractionNode
{
    private CoreObjectController currentController;
    /// <summary>
    /// The Launch parameter hash is computed once per instance so SetTrigger can skip the string
    /// lookup.
    /// </summary>
    private int cachedAnimatorHashLaunch = Animator.StringToHash("Launch");

    public override void Awake()
    {
        base.Awake();
        currentController = self.GetComponent<CoreObjectController>();
    }

    protected override void OnInteractEventHandler(InteractionTrigger source, InteractionTrigger target)
    {
        base.OnInteractEventHandler(source, target);
        if (source.InteractionTriggerType == InteractionTriggerType.Puddle && target.InteractionTriggerType == InteractionTriggerType.CarFront)
        {
            // An animator that isn't initialized yet gets no trigger.
            if (currentController.RootAnimator.isInitialized)
            {
                currentController.RootAnimator.SetTrigger(cachedAnimatorHashLaunch);
            }
        }
    }
}
