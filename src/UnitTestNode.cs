/*
 * Logs every lifecycle call of a node for debugging. Update always returns Running, because
 * nodeStatus is never changed, so the node never reports success or failure on its own.
 */
using BehaviourMachine;
using UnityEngine;

public class UnitTestNode : ActionNode
{
    private Status nodeStatus = Status.Running;

    public override Status Update()
    {
        Debug.Log("UnitTestNode: Update." + nodeStatus.ToString());

        return nodeStatus;
    }

    public override void Awake()
    {
        Debug.Log("UnitTestNode: Awake");
    }

    public override void Start()
    {
        Debug.Log("UnitTestNode: Start");
    }

    public override void End()
    {
        Debug.Log("UnitTestNode: End");
    }

    public override void OnEnable()
    {
        Debug.Log("UnitTestNode: OnEnable");
    }

    public override void OnDisable()
    {
        Debug.Log("UnitTestNode: OnDisable");
    }

}
