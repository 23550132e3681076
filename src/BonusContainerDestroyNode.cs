/*
 * Fades out a bonus container when its state ends and returns it to the pool. Awake caches the
 * controller and Update reports Success at once. End calls Hide, which starts a sequence that
 * fades the sprites over one second, waits that second, then stops the sprites and returns the
 * object to the pool service.
 */
using BehaviourMachine;
using DG.Tweening;
using UnityEngine;

public class BonusContainerDestroyNode : ActionNode 
{
    private BonusContainerController bonusContainerController;

    public override Status Update () 
    {
        return Status.Success;
    }

    public override void Awake () 
    {
        this.bonusContainerController = base.self.GetComponent<BonusContainerController>();
    }

    public override void OnEnable () 
    {
    }

    public override void OnDisable () 
    {
    }

    public override void Start () 
    {
    }

    public override void End () 
    {
        this.Hide ();
    }

    public virtual void Hide () 
    {
        SpriteRenderersContainer spriteRenderersContainer = bonusContainerController.ViewAnchor.GetComponentInChildren<SpriteRenderersContainer>();
        // Kills tweens whose id is this object; the sequence built below has no id, so this call
        // does not affect it.
        DOTween.Kill(base.self);

        Sequence showSequence = DOTween.Sequence ()
            .AppendCallback (() =>
        {
                spriteRenderersContainer.FadeOut(1.0f);
        })
            .AppendInterval (1.0f)
            .AppendCallback (() =>
        {
                spriteRenderersContainer.Stop();
            IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return (base.self);
        });
    }
}
