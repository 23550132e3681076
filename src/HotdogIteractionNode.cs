/*
 * Plays a short pulse effect on a unit when its trophy catcher touches a trophy. The node listens
 * to the unit's InteractionBehaviour only while it is enabled, and it keeps the last spawned
 * effect so that overlapping catches don't stack several pulses.
 */
using BehaviourMachine;
using UnityEngine;

public class HotdogIteractionNode : ActionNode
{
	private UnitController unitController;
	private InteractionBehaviour interactionBehaviour;
	/// <summary>
	/// Last pulse effect spawned; it is checked before spawning another.
	/// </summary>
	private Transform fxTransform;

	public override void Awake()
	{
		unitController = self.GetComponent<UnitController>();
		interactionBehaviour = self.GetComponent<InteractionBehaviour>();
	}

	public override void OnEnable()
	{
		interactionBehaviour.OnInteractEvent += OnInteractEventHandler;
	}

	public override void OnDisable()
	{
		interactionBehaviour.OnInteractEvent -= OnInteractEventHandler;
	}

	public override Status Update()
	{
		return Status.Running;
	}

	public override void Start()
	{

	}

	public override void End()
	{

	}

	protected virtual void OnInteractEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		// Both ends of the contact must match: the unit's catcher as source and a trophy as
		// target. Other pairs are ignored.
		if(source.InteractionTriggerType == InteractionTriggerType.UnitTrophyCatcher && target.InteractionTriggerType == InteractionTriggerType.Trophy)
		{
			// A new pulse is made only when none exists yet or the earlier one's GameObject is
			// inactive, so catches during a live pulse add nothing.
			if(fxTransform == null || !fxTransform.gameObject.activeSelf)
			{
				fxTransform = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform>("fx.hotdog.pulse", true);
				fxTransform.SetParent(unitController.CachedTransform);
				fxTransform.localPosition = Vector3.zero;
				// The effect is parented to the unit at its origin, so it follows the unit, and it
				// is scaled to three times its prefab size.
				fxTransform.localScale = Vector3.one * 3.0f;

				NSPoolLinker nSPoolLinker = fxTransform.GetComponent<NSPoolLinker>();
				// The pool linker sends the effect back to the pool after 0.5 seconds.
				nSPoolLinker.Return(0.5f);
				
			}
		}
	}
}
