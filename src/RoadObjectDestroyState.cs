/*
 * State entered on destruction. It stops the road object and fires the Damaged animator trigger.
 * While active it waits for a unit-revive event, then sends OnUnitRevived after 1.5 seconds to
 * leave the state.
 */
using BehaviourMachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoadObjectDestroyState :  StateBehaviour
{
    private RoadObjectController roadObjectController;

    private float reviveDelay = 1.5f;

    public static int OnReviveUnitEventId = GlobalBlackboard.FindIndex("OnUnitRevived");

    protected virtual void Awake()
    {
        roadObjectController = GetComponent<RoadObjectController>();
    }

    protected virtual void OnEnable()
    {
        EventDispatcher.Instance.AddListener<UnitReviveEvent>(OnUnitReviveEventHandler, ListnerPriority.Normal);
        // Stopping only zeroes the velocity; Speed stays as it was.
        roadObjectController.Stop();
        roadObjectController.RootAnimator.SetTrigger("Damaged");
    }

    protected virtual void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<UnitReviveEvent>(OnUnitReviveEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnUnitReviveEventHandler(UnitReviveEvent unitReviveEvent)
    {
        // Each revive event starts its own delayed coroutine, so two events send the revive event
        // twice.
        StartCoroutine(ResumeCoroutine(reviveDelay));
    }

    private IEnumerator ResumeCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        SendEvent(OnReviveUnitEventId);
    }
}
