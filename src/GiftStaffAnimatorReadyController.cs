/*
 * Gift map object that sets its animator's "Ready" bool once its gift is claimed, both at start-up
 * and whenever it returns to its default place.
 */
using UnityEngine;

public class GiftStaffAnimatorReadyController : GiftStaffController
{

    [SerializeField]
    private Animator animator;

    private int readyAnimatorHash = Animator.StringToHash ("Ready");

    public override void ReturnToDefault ()
    {
        base.ReturnToDefault ();

        // Parameters are set only on an animator that exists and reports itself initialized.
        if (animator != null && animator.isInitialized) {
            animator.SetBool (readyAnimatorHash, true);
        }
    }


    protected virtual void Start ()
    {

        animator = GetComponentInChildren<Animator> ();

        // The gift is found by this object's name, which has to equal the gift's ResourceUid;
        // Start first replaces the serialized animator with the first Animator on this object or
        // its children.
        if (IWService<GiftsService, GiftsManager>.Instance.Manager.IsClaimed (IWService<GiftsService, GiftsManager>.Instance.Manager.GetGiftByResource (gameObject.name)) && animator != null && animator.isInitialized) {
            animator.SetBool (readyAnimatorHash, true);
        }
    }

}
