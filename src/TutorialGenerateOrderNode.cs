/*
 * Tutorial behaviour-tree node that, when enabled, generates an order on the first stage marker of
 * one fixed region and then waits. Starting a game session completes the TutorialBehaviour on the
 * node's owner.
 */
using UnityEngine;
using BehaviourMachine;
using DG.Tweening;
using System.Linq;

public class TutorialGenerateOrderNode : ActionNode
{
    [SerializeField]
    public FsmEvent onCompleteEvent;

    public override Status Update()
    {
        // Always returns Running, so the node only finishes through the session-start handler.
        return Status.Running;
    }

    public override void Awake()
    {
    }

    public override void OnEnable()
    {
        ShowStage();
        GameController gameController = GameControllerService.Instance.Manager;
        gameController.OnStartSessionEvent += OnStartSessionEventHandler;
    }

    /// <summary>
    /// Unsubscribing here pairs with OnEnable, so re-enabling the node does not add a second
    /// handler.
    /// </summary>
    public override void OnDisable()
    {
        GameController gameController = GameControllerService.Instance.Manager;
        gameController.OnStartSessionEvent -= OnStartSessionEventHandler;
    }

    public override void Start()
    {
    }

    public override void End()
    {
    }

    protected virtual void ShowStage()
    {
        RegionController[] regionControlles = FindObjectsOfType<RegionController>();
        // Takes the first RegionController whose target uid matches and uses index 0 of its
        // markers.
        RegionController regionController = regionControlles.FirstOrDefault(x => x.TargetRegionUid == "storageitem/region/1");
        StageMarker stageMarker = regionController.StageMarkers[0];
        stageMarker.GenerateOrder(stageMarker.CurrentOrder);
    }

    protected virtual void OnStartSessionEventHandler()
    {
        TutorialBehaviour tutorialBehaviour = self.GetComponent<TutorialBehaviour>();
        tutorialBehaviour.Complete();
    }
}
