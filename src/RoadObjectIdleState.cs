/*
 * Each time this state is enabled, it waits 0.1 seconds and then sends FINISHED so the state
 * machine moves on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BehaviourMachine;
public class RoadObjectIdleState : StateBehaviour 
{
    protected virtual void OnEnable()
    {
        StartCoroutine(WaitCoroutine());
    }

    private IEnumerator WaitCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        SendEvent(GlobalBlackboard.FINISHED);
    }
}
