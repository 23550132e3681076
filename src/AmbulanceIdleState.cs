/*
 * State that waits 0.1 seconds of scaled time after being enabled, then sends FINISHED to move on.
 */
using UnityEngine;
using System.Collections;
using BehaviourMachine;

public class AmbulanceIdleState : StateBehaviour
{
	[SerializeField]
    private Vector2 startPosition;

    protected virtual void OnEnable()
    {
        StartCoroutine(WaitCoroutine());
    }

    private IEnumerator WaitCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        this.SendEvent(GlobalBlackboard.FINISHED);
    }
}
