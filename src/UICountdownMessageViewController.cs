/*
 * Shows a countdown string and replays its label animation each time a new value is shown.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

/// <summary>
/// Класс контроллера для UICountdownMessageViewController.
/// </summary>
public class UICountdownMessageViewController : NSUIEntityItemViewController<string>
{
    #region UI

    [SerializeField]
    private TMP_Text messageLabel;

    [SerializeField]
    private Animator messageAnimation;

    #endregion

    private int countdownState;

    #region Methods

    protected virtual void Awake()
    {
        // Hashes the state path once; Awake must run before UpdateView, or Play receives a zero
        // hash.
        this.countdownState = Animator.StringToHash("Base Layer.Countdown");
    }

    public override void UpdateView(string entity)
    {
        base.UpdateView(entity);
        this.messageLabel.text = entity;
        // Restarts the state on layer 0 at normalized time 0, so each value replays from the start
        // even if the state is already playing.
        this.messageAnimation.Play(this.countdownState, 0, 0F);
    }

    #endregion
}
