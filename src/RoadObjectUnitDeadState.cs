/*
 * State that, on entry, stops the road object if it is above y = 0. It then waits for a
 * UnitReviveEvent and, reviveDelay seconds later, sends OnReviveUnitEventId to its state machine.
 * At or below y = 0 it sends that event immediately. The revive listener is registered only while
 * the state is enabled.
 */
using UnityEngine;
using System.Collections;
using BehaviourMachine;

public class RoadObjectUnitDeadState : StateBehaviour {
	private RoadObjectController roadObjectController;
	
	[SerializeField]
	public float reviveDelay = 1.5f;

	public static int OnReviveUnitEventId = 1937914917;

    protected virtual void Awake()
    {
        roadObjectController = GetComponent<RoadObjectController>();
    }

    protected virtual void OnEnable()
    {
        EventDispatcher.Instance.AddListener<UnitReviveEvent>(OnUnitReviveEventHandler);

		if (roadObjectController.CachedTransform.position.y > 0)
		{
			roadObjectController.Stop();
		}
		else
		{
			SendEvent(OnReviveUnitEventId);
		}
    }

    protected virtual void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<UnitReviveEvent>(OnUnitReviveEventHandler);
    }

    protected virtual void OnUnitReviveEventHandler(UnitReviveEvent unitReviveEvent)
    {
		StartCoroutine(ResumeCoroutine(reviveDelay));
    }

	private IEnumerator ResumeCoroutine(float delay) {
		yield return new WaitForSeconds(delay);

		SendEvent(OnReviveUnitEventId);
	}
}
