/*
 * Knocks a car aside when it is struck by a robot unit or by a car that is already destroyed. A
 * robot hit pushes the car 2.5 units, shakes the camera and plays a crash sound. A hit from a
 * destroyed car pushes it 0.5 units. DestroyCar runs only once per car, sends the destroyed event
 * and raises a RobotDestroyCarEvent that names this car.
 */
using System;
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Car robot interaction node.
/// </summary>
[Serializable]
public class CarRobotInteractionNode : RoadObjectInteractionNode
{
	[SerializeField]
	public FsmEvent onDestroiedEvent;
	
	private RoadObjectController roadObjectController;
	/// <summary>
	/// One event instance is reused for every raise, and only its target field is updated.
	/// </summary>
	private RobotDestroyCarEvent cachedRobotDestroyCarEvent;

	private GameCameraShaker gameCameraShaker;

	private float distanceMove = -2.5f;

	public override void Awake()
	{
		base.Awake();
		roadObjectController = self.GetComponent<RoadObjectController>();
		cachedRobotDestroyCarEvent = new RobotDestroyCarEvent();
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		// The camera shaker is fetched again on each enable rather than in Awake.
		gameCameraShaker = IWService<GameSessionService, GameSessionController>.Instance.Manager.GameCamera.GetComponent<GameCameraShaker>();
	}

	protected override void OnInteractEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		if (source.InteractionTriggerType == InteractionTriggerType.CarFront && target.InteractionTriggerType == InteractionTriggerType.UnitBody)
		{
			UnitController unitController = target.GetComponentInParent<UnitController>();
			if (unitController != null && unitController.CurrentUnitType == UnitType.Robot)
			{
				ProccessRobotInteraction(unitController.CachedTransform);
			}
		}
		
		if (source.InteractionTriggerType == InteractionTriggerType.CarFront && target.InteractionTriggerType == InteractionTriggerType.CarBack)
		{
			CarController carController = target.GetComponentInParent<CarController>();
			if (carController != null)
			{
				if (carController.IsDestroied)
				{
					DestroyCar(carController.CachedTransform, -0.5f);
				}
			}
		}
		
		if (source.InteractionTriggerType == InteractionTriggerType.CarFront && target.InteractionTriggerType == InteractionTriggerType.CarFront)
		{
			CarController carController = target.GetComponentInParent<CarController>();
			if (carController != null)
			{
				if (carController.IsDestroied)
				{
					DestroyCar(carController.CachedTransform, -0.5f);
				}
			}
		}
	}

	protected virtual void ProccessRobotInteraction(Transform hitTransform)
	{
		DestroyCar(hitTransform, distanceMove);
		gameCameraShaker.Shake(0.3f);
		IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("sound.robot.crash", false);
	}

	protected virtual void DestroyCar(Transform hitTransform, float targetDistanceMove)
	{
		// The IsDestroied guard keeps repeated collisions from restarting the push tweens or
		// raising the events again.
		if (roadObjectController.IsDestroied)
		{
			return;
		}

		roadObjectController.IsDestroied = true;
		roadObjectController.Stop();

		// A negative distance moves the car away from the hit point. For a hit at (0,5) and a car
		// at (0,3), the direction is (0,1), and with -2.5 the target becomes (0,0.5).
		Vector2 deltaPosition = ((Vector2) hitTransform.position - roadObjectController.CachedRigidbody2D.position).normalized;
		Vector2 targetPosition = roadObjectController.CachedRigidbody2D.position + deltaPosition * targetDistanceMove;
		
		roadObjectController.CachedRigidbody2D.DOMove(targetPosition, 0.5f).SetEase(Ease.OutExpo);
		float deltaY = roadObjectController.CachedRigidbody2D.position.y - hitTransform.position.y;
		// The spin scales with the vertical gap. In that example deltaY is 3-5 = -2, giving a z
		// rotation between -20 and -90 degrees. A hit level with the car gives no spin.
		Vector3 targetRotation = new Vector3(0f, 0f, deltaY * UnityEngine.Random.Range(10f, 45f));
		roadObjectController.CachedTransform.DORotate(targetRotation, 1f).SetEase(Ease.OutExpo);
		
		blackboard.SendEvent(onDestroiedEvent.id);

		cachedRobotDestroyCarEvent.TargetCarController = roadObjectController;
		EventDispatcher.Instance.Raise(cachedRobotDestroyCarEvent);
	}
}
