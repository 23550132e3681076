/*
 * Tutorial step shown while the unit waits on the road. It slows time to a halt, shows a masked
 * fade with a delayed finger and message, enables the game-field manipulator, and completes on the
 * next touch of the game field. OnEnable counts activations, adds a tap-and-hold hint after the
 * third one, and then calls SlowDown and ShowFinger. OnDisable unsubscribes, kills both tween ids
 * and hides everything through HideFinger. The time-scale tweens use the node as their id; the
 * finger reveal uses fingerTransform.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using BT = BehaviourMachine;

public class TutorialWaitOnRoadNode : BehaviourMachine.ActionNode
{
    #region Inspector

    [SerializeField]
    public BehaviourMachine.FsmEvent onCompleteEvent;

    [SerializeField]
    public UIMaskedFadeViewController maskedFadeViewController;

    [SerializeField]
    public TMP_Text messageLabel;
    
    [SerializeField]
    public Transform fingerTransform;

    [SerializeField]
    public Transform tapAndHoldHintView;

    #endregion

    #region Fields

    /// <summary>
    /// This counts activations of the node, not touches. It rises on every OnEnable and is never
    /// reset, so from the fourth activation on the tap-and-hold hint is shown as well.
    /// </summary>
    private int tapCount = 0;
    private StreetController streetController;

    #endregion
    
    
    public TutorialWaitOnRoadNode()
    {
        
    }

    public override BT.Status Update()
    {
        return (BT.Status.Failure);
    }

    public override void Awake()
    {
        streetController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController;
        // The hint is hidden once here. HideFinger hides it again on every exit, and OnEnable
        // shows it again only after three activations.
        tapAndHoldHintView.gameObject.SetActive(false);
    }

    public override void OnEnable()
    {
        EventDispatcher.Instance.AddListener<TouchDownGameFieldEvent>(OnTouchDownGameFieldEventHandler);

        tapCount++;

        if (tapCount > 3)
        {
            tapAndHoldHintView.gameObject.SetActive(true);
        }
        
        SlowDown();
        ShowFinger();
    }

    public override void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<TouchDownGameFieldEvent>(OnTouchDownGameFieldEventHandler);

        // Killing both ids stops the delayed finger reveal and the slide toward zero time.
        // Time.timeScale stays at whatever value the tween had reached when the step ended.
        DOTween.Kill(fingerTransform);
        DOTween.Kill(self);
        
        HideFinger();
    }

    public override void Start()
    {
        
    }

    public override void End()
    {
        
    }
    
    
    
    #region API

    protected virtual void ShowFinger()
    {
        maskedFadeViewController.gameObject.SetActive(true);
        // The mask fades at once, while the message and finger stay hidden for 1.5 s. That reveal
        // is tagged with fingerTransform, so it can be cancelled apart from the time-scale tweens
        // tagged with self.
        maskedFadeViewController.FadeTo(new Vector2(0.5f, 0.5f), 1f);
        messageLabel.gameObject.SetActive(false);
        fingerTransform.gameObject.SetActive(false);

        DOTween.Kill(fingerTransform);
        DOTween.Sequence()
            .AppendInterval(1.5f)
            .AppendCallback(()=>
            {
                messageLabel.gameObject.SetActive(true);
                fingerTransform.gameObject.SetActive(true);
            })
            .SetId(fingerTransform);
    }

    protected virtual void HideFinger()
    {
        maskedFadeViewController.gameObject.SetActive(false);
        messageLabel.gameObject.SetActive(false);
        fingerTransform.gameObject.SetActive(false);

        tapAndHoldHintView.gameObject.SetActive(false);
    }

    protected virtual void SlowDown()
    {
        DOTween.Kill(self);

        var seq = DOTween.Sequence();
        // The slow-down depends on the current scale. Above 0.05 it eases to 0.05 over 2.5 s and
        // then goes to 0 over 3 s. Between 0 and 0.05 it goes straight to 0 over 5 s. At 0 the
        // sequence stays empty and time remains frozen.
        if (Time.timeScale > 0.05f)
        {
            seq.Append(DOTween.To(()=> Time.timeScale, x=> Time.timeScale = x, 0.05f, 2.5f).SetEase(Ease.OutCubic));
            seq.Append(DOTween.To(()=> Time.timeScale, x=> Time.timeScale = x, 0, 3f));
        }
        else if (Time.timeScale > 0)
        {
            seq.Append(DOTween.To(()=> Time.timeScale, x=> Time.timeScale = x, 0, 5f));   
        }

        seq.SetId(self);
        
        // The manipulator is enabled 1.1 s after each activation, however far the slow-down has
        // got; this sequence also shares the id self.
        DOTween.Sequence()
            .AppendInterval(1.1f)
            .AppendCallback(() =>
            {
                streetController.GameFieldManipulator.gameObject.SetActive(true);
            })
            .SetId(self);
    }

    #endregion
    
    #region Handlers

    protected virtual void OnTouchDownGameFieldEventHandler(TouchDownGameFieldEvent touchDownGameFieldEvent)
    {
        // The first touch on the game field ends the wait; OnDisable then removes the finger, the
        // mask and the hints.
        blackboard.SendEvent(onCompleteEvent.id);
    }

    #endregion
}
