/*
 * Interaction node for trophies that reacts to what touched them by trigger type. Touching a
 * unit's catcher sends followUnitEvent to the blackboard. A hit from a car front speeds the trophy
 * up past that car and starts its Pushing animation. Update ties the animator speed to the current
 * movement speed.
 */
using UnityEngine;
using BehaviourMachine;

public class TrophyInteractionNode : RoadObjectInteractionNode {

	[SerializeField]
    public FsmEvent followUnitEvent;

    private TrophyController trophyController;

    public override void Awake()
	{      
        base.Awake();
        trophyController = self.GetComponent<TrophyController>();
    }

	protected override void OnInteractEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		switch(target.InteractionTriggerType)
		{
			case InteractionTriggerType.UnitTrophyCatcher:
				blackboard.SendEvent(followUnitEvent.id);
				break;
            case InteractionTriggerType.CarFront:
                RoadObjectController roadObjectController = target.GetComponentInParent<RoadObjectController>();
                // Example: a car with MaxSpeed 10 gives the trophy MaxSpeed 13 and Speed 13, so
                // the trophy moves 30% faster than the car.
                trophyController.CurrentRoadObject.MaxSpeed = roadObjectController.CurrentRoadObject.MaxSpeed * 1.3f;
                trophyController.CurrentRoadObject.Speed = trophyController.CurrentRoadObject.MaxSpeed;
                trophyController.RootAnimator.SetBool("Pushing", true);
                break;

		}
	}

    public override Status Update()
    {
        trophyController.RootAnimator.speed = trophyController.CurrentRoadObject.Speed;
        return base.Update();
    }
}
