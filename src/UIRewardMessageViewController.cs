/*
 * Plays a reward message animation, then returns the object to the pool once the clip's length has
 * passed. The anchor is hidden on every enable and is revealed, with the animation, only when the
 * sequence starts.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class UIRewardMessageViewController : IWBaseMonoBehaviour
{
    [SerializeField]
    private Transform anchor;
    [SerializeField]
    private Animation viewAnimation;
    [SerializeField]
    private TextMeshPro messageLabel;

    protected virtual void OnEnable()
    {
        anchor.gameObject.SetActive(false);
    }

    public virtual void ShowMessage(string message)
    {
        messageLabel.text = message;
        DOTween.Kill(gameObject);
        DOTween.Sequence()
        .AppendInterval(viewAnimation.clip.length)
        .AppendCallback(() =>
        {
            IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(this);
        })
        .InsertCallback(0, new TweenCallback(() =>
        {
            anchor.gameObject.SetActive(true);
            viewAnimation.Play();
        }))
        .SetId(gameObject);
    }
}
