/*
 * Records the starting state of every layer of the sibling Animator once it is ready, so a pooled
 * object can later be put back into those states through ResetAnimator.
 */
using UnityEngine;

public class NSAnimatorLinker : MonoBehaviour
{

    private Animator currentAnimator;
	[SerializeField]
	private int[] cachedDefaultStateHash;
	[SerializeField]
	private bool isInitilized = false;

    public virtual void ResetAnimator()
    {
        currentAnimator = GetComponent<Animator>();
		if (currentAnimator.isInitialized)
		{
			//work around to reset animator
			for (int i = 0; i < cachedDefaultStateHash.Length; i++)
			{
				// Replays the current state and advances the animator by one second before
				// switching to the cached state at normalized time 0; Update(0) applies that
				// switch at once.
				currentAnimator.Play(currentAnimator.GetCurrentAnimatorStateInfo(i).fullPathHash, i, 0);
				currentAnimator.Update(1);

				currentAnimator.Play(cachedDefaultStateHash[i], i, 0);
				currentAnimator.Update(0);
			}
		}
    }

	protected virtual void Awake () 
    {
        currentAnimator = GetComponent<Animator>();
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void LateUpdate () 
    {
		// Runs only once, on the first late update after the animator is initialized, so the
		// hashes captured are the states it starts in.
		if (!isInitilized && currentAnimator.isInitialized)
		{
			cachedDefaultStateHash = new int[currentAnimator.layerCount];
			for (int i = 0; i < currentAnimator.layerCount; i++)
			{
				cachedDefaultStateHash[i] = currentAnimator.GetCurrentAnimatorStateInfo(i).fullPathHash;
			}
			isInitilized = true;
		}
	}
}
