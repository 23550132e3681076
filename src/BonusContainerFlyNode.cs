/*
 * Flies a bonus container along a curved path over a randomly chosen road line, then fires an
 * event when it arrives. OnEnable reads the street's road lines and copies the world positions of
 * the path anchor's children. Start shifts that path sideways by the chosen line's x and tweens
 * the container along it, with the controller as the tween id. End kills that tween. Update stays
 * Running until onReachedTargetEvent moves the state machine on.
 */
using System;
using System.Collections.Generic;
using BehaviourMachine;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;
using Random = UnityEngine.Random;

public class BonusContainerFlyNode : ActionNode 
{
    [SerializeField]
    public FsmEvent onReachedTargetEvent;

    [SerializeField]
    public Transform bonusFlyPathAnchor;

    private BonusContainerController bonusContainerController;
    private List<RoadLineController> roadLineControllers;

    private Vector3[] cachedBonusFlyPath;

    public override Status Update () 
    {
        return Status.Running;
    }

    public override void Awake () 
    {
        this.bonusContainerController = base.self.GetComponent<BonusContainerController>();
    }

    public override void OnEnable () 
    {
        roadLineControllers = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.RoadLineControllers;
        this.ProcessPath ();
    }

    public override void OnDisable () 
    {
    }

    public override void Start () 
    {
        // Snaps to the unshifted first point; DOPath then starts from here toward the shifted
        // points.
        bonusContainerController.CachedTransform.position = cachedBonusFlyPath[0];

        Vector3[] flyPath = new Vector3[cachedBonusFlyPath.Length];
        // Integer Random.Range excludes its max, so the index is 0 to Count-1; with an empty list
        // the indexer throws.
        RoadLineController currentRoadLine = roadLineControllers[Random.Range(0,roadLineControllers.Count)];
        int index = 0;
        foreach (Vector3 pathPoint in cachedBonusFlyPath)
        {
            // Only x is offset: with the line at x = 2, a point (1, 5, 0) becomes (3, 5, 0).
            flyPath[index] = pathPoint + new Vector3(currentRoadLine.CachedTransform.position.x, 0,0);
            index++;
        }

        // Clears any earlier path tween with the same id, so only one runs on this container.
        DOTween.Kill(bonusContainerController);
        Tweener flyTween = bonusContainerController.CachedTransform.DOPath(flyPath, bonusContainerController.CurrentBonus.FlyDuration, PathType.CatmullRom, PathMode.TopDown2D).SetId(bonusContainerController);
        flyTween.OnUpdate(delegate() 
        {
            // Copies the global time scale into the tween every frame.
            flyTween.timeScale = Time.timeScale;
        });
        flyTween.OnComplete (delegate() 
        {
            blackboard.SendEvent(this.onReachedTargetEvent.id);
        });
    }

    public override void End () 
    {
        DOTween.Kill(bonusContainerController);
    }

    protected virtual void ProcessPath () 
    {
        // Path length equals the child count, and child order sets the order of the points.
        cachedBonusFlyPath = new Vector3[bonusFlyPathAnchor.childCount];
        for (int i = 0; i < bonusFlyPathAnchor.childCount; i++)
        {
            cachedBonusFlyPath[i] = bonusFlyPathAnchor.GetChild(i).position;
        }
    }
}
