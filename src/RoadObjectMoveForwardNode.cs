using UnityEngine;
using BehaviourMachine;

/// <summary>
/// Action node that calls the controller's Move on every tick and holds the Running animator bool
/// true while enabled.
/// </summary>
public class RoadObjectMoveForwardNode : ActionNode
{
    private RoadObjectController roadObjectController;

    public override Status Update()
    {
        roadObjectController.Move();
        // Running is always returned; the node ends only when something else disables it, for
        // example when Move returns the object to the pool.
        return Status.Running;
    }

    public override void Awake()
    {
        roadObjectController = self.GetComponent<RoadObjectController>();
    }

    public override void OnEnable()
    {
        if (roadObjectController.RootAnimator != null)
        {
            roadObjectController.RootAnimator.SetBool("Running", true);
        }
    }

    public override void OnDisable()
    {
        // On disable, Running is cleared only on an animator that exists and is initialized.
        if (roadObjectController.RootAnimator != null && roadObjectController.RootAnimator.isInitialized)
        {
            roadObjectController.RootAnimator.SetBool("Running", false);
        }
    }

    public override void Start()
    {
        
    }

    public override void End()
    {
        
    }
}
