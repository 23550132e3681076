/*
 * Closing tutorial step that shows a hint view with a masked fade two seconds after it becomes
 * active. It ends the whole tutorial once a unit begins to run or the game session stops. OnEnable
 * subscribes to the events; OnDisable removes them, cancels the pending hint and hides both views.
 * Update always reports Failure, so progress comes only from the handlers calling Complete on the
 * TutorialBehaviour on the same object.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using BT = BehaviourMachine;

public class TutorialOrderComplete : BehaviourMachine.ActionNode
{
    #region Inspector

    [SerializeField]
    public UIMaskedFadeViewController maskedFadeViewController;
    [SerializeField]
    public Transform tutorialView;

    #endregion

    #region Fields

    private StreetController streetController;

    #endregion
    
    
    public TutorialOrderComplete()
    {
        
    }
    
    #region Overrides

    public override BT.Status Update()
    {
        return (BT.Status.Failure);
    }

    public override void Awake()
    {
        streetController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController;
    }

    public override void OnEnable()
    {
        EventDispatcher.Instance.AddListener<UnitCrossStreetEvent>(OnUnitCrossStreetEventHandler);
        EventDispatcher.Instance.AddListener<GameSessionStopEvent>(OnGameSessionStopEventHandler);
        EventDispatcher.Instance.AddListener<UnitBeginRunEvent>(OnUnitBeginRunEventHandler);

        DOTween.Kill(self);
        // The delayed hint is tagged with the node as its id, so OnDisable can cancel it if the
        // step ends first. Killing earlier tweens with that id beforehand keeps a re-enable from
        // queuing a second hint.
        DOTween.Sequence()
            .AppendInterval(2f)
            .AppendCallback(() =>
            {
                ShowHint();
            })
            .SetId(self);
    }

    #endregion

    public override void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<UnitCrossStreetEvent>(OnUnitCrossStreetEventHandler);
        EventDispatcher.Instance.RemoveListener<GameSessionStopEvent>(OnGameSessionStopEventHandler);
        EventDispatcher.Instance.RemoveListener<UnitBeginRunEvent>(OnUnitBeginRunEventHandler);

        DOTween.Kill(self);
        // Both views are hidden on exit whether or not the delayed hint had fired yet.
        tutorialView.gameObject.SetActive(false);
        maskedFadeViewController.gameObject.SetActive(false);
    }

    public override void Start()
    {
        
    }

    public override void End()
    {
        
    }
    
    
    
    #region API
    #region Handlers

    protected virtual void OnUnitBeginRunEventHandler(UnitBeginRunEvent unitBeginRunEvent)
    {
        // Starting a run finishes the entire tutorial rather than sending a state-machine event;
        // the session-stop handler below does the same.
        var behaviour = self.GetComponent<TutorialBehaviour>();
        behaviour.Complete();
    }
    
    protected virtual void OnGameSessionStopEventHandler(GameSessionStopEvent gameSessionStopEvent)
    {
        var behaviour = self.GetComponent<TutorialBehaviour>();
        behaviour.Complete();
    }
    
    
    /// <summary>
    /// Crossings are subscribed to and unsubscribed like the other events, but this step takes no
    /// action on them.
    /// </summary>
    protected virtual void OnUnitCrossStreetEventHandler(UnitCrossStreetEvent unitCrossStreetEvent)
    {
    }

    protected virtual void ShowHint()
    {
        tutorialView.gameObject.SetActive(true);
        maskedFadeViewController.gameObject.SetActive(true);
        // The fade is aimed at (0.3, 0.5) over 0.8 seconds, after both objects are activated.
        maskedFadeViewController.FadeTo(new Vector2(0.3f, 0.5f), 0.8f);
    }

    #endregion
    #endregion
}
