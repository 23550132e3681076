/*
 * Runs a seagull's fly cycle. On enable the bird is hidden and parked at (-10, 0, -5) with a
 * random delay taken from its controller. Update adds frame time toward that delay and launches
 * one flight when the delay is reached. The flight follows a random controller path as a 10-second
 * Catmull-Rom DOTween path tween, and when the tween completes the bird is reset for the next
 * wait.
 */
using BehaviourMachine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class SeagullGeneratePathNode : ActionNode
{
    private SeagullController coreObjectController;
    private float currentDelay;
    private float targetDelay = 10.0f;

    public override Status Update()
    {
        if(currentDelay < targetDelay)
        {
            currentDelay += Time.deltaTime;
            // This fires once per cycle: afterwards currentDelay stays at or above targetDelay
            // until ResetSeagull sets it back to zero.
            if(currentDelay >= targetDelay)
            {
                ToFly();
            }
        }

        return Status.Running;
    }

    public override void Awake()
    {
        this.coreObjectController = self.GetComponent<SeagullController>();
    }

    public override void OnEnable()
    {
        ResetSeagull();
    }

    public override void OnDisable()
    {
        
    }

    public override void Start()
    {
        
    }

    public override void End()
    {
        
    }

    private void ResetSeagull()
    {
        this.targetDelay = coreObjectController.GetRandomDelay();
        this.currentDelay = 0.0f;
        this.coreObjectController.CachedTransform.position = new Vector3(-10, 0, -5);
        this.coreObjectController.ViewAnchor.gameObject.SetActive(false);
    }

    private void ToFly()
    {
        Vector3[] path = coreObjectController.GetRandomPath();
        // With no paths the delay stays reached, so Update never calls ToFly again until the node
        // is re-enabled.
        if (path != null)
        {
            this.coreObjectController.ViewAnchor.gameObject.SetActive(true);
            this.coreObjectController.CachedTransform.position = path[0];

            TweenerCore<Vector3, Path, PathOptions> flyTween = coreObjectController.CachedTransform.DOPath(path, 10.0f, PathType.CatmullRom, PathMode.TopDown2D);
            // The tween is tagged with the controller as its id, so DOTween calls can address it
            // through that object.
            flyTween.SetId(coreObjectController);
            // Copies the global time scale into the tween's own timeScale on every update.
            flyTween.OnUpdate(() => { flyTween.timeScale = Time.timeScale; });
            flyTween.OnComplete(() => 
            {
                ResetSeagull();
            });
        }
    }
}
