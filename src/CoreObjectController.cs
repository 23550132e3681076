/*
 * Builds this object's visual by instantiating a view prefab under viewAnchor, and keeps handles
 * to that view's Animator, the object's StateMachine and its renderer containers for other code to
 * read. Awake builds the view before caching the rest. UpdateView can swap the view later, and it
 * replaces rootAnimator each time. While enabled, the object listens for the game controller's
 * stop-session event and hands its transform back to the pool when that event fires.
 */
using UnityEngine;
using BehaviourMachine;

public class CoreObjectController : IWBaseMonoBehaviour {

	#region Properties
	[SerializeField]
	private Transform viewPrefab;

	[SerializeField]
	private Transform viewAnchor;
	#endregion

	#region Fields
	private Animator rootAnimator;
	private StateMachine currentStateMachine;
	private NSRenderersContainer[] cachedRenderersContainers;
    #endregion

    #region Methods
    public StateMachine CurrentStateMachine {
		get {
			return currentStateMachine;
		}
		set {
			currentStateMachine = value;
		}
	}

	public Animator RootAnimator {
		get {
			return rootAnimator;
		}
		set {
			rootAnimator = value;
		}
	}

	public Transform ViewAnchor {
		get {
			return viewAnchor;
		}
		set {
			viewAnchor = value;
		}
	}

	public NSRenderersContainer[] CachedRenderersContainers {
		get {
			return cachedRenderersContainers;
		}
		set {
			cachedRenderersContainers = value;
		}
	}

	protected virtual void Awake() {
        // Runs first so that rootAnimator points at the newly built view before anything else is
        // cached.
        UpdateView(viewPrefab);

        currentStateMachine = GetComponent<StateMachine>();
        cachedRenderersContainers = GetComponentsInChildren<NSRenderersContainer>();
    }

	/// <summary>
	/// A null prefab returns early and leaves the current view and rootAnimator as they were.
	/// Destroy removes the old children at the end of the frame, so they still exist for the rest
	/// of this call.
	/// </summary>
	public virtual void UpdateView(Transform viewPrefab) {
		if (viewPrefab == null) {
			return;
		}

		foreach (Transform child in viewAnchor) {
			Destroy(child.gameObject);
		}

		Transform instance = Instantiate(viewPrefab);
		// SetParent keeps the world pose by default, so the next three lines reset the local pose
		// to sit exactly on the anchor.
		instance.SetParent(viewAnchor);
		instance.localRotation = Quaternion.identity;
		instance.localPosition = Vector3.zero;
		instance.localScale = Vector3.one;

		// This is the first Animator found on the instance or its children, or null if it has
		// none.
		rootAnimator = instance.GetComponentInChildren<Animator>();
}

	/// <summary>
	/// This subscription is paired with the removal in OnDisable, so a disabled or pooled object
	/// stops reacting to session stops.
	/// </summary>
	protected virtual void OnEnable() {
        IWService<GameControllerService, GameController>.Instance.Manager.OnStopSessionEvent += OnStopSessionEventHandler;
	}

	protected virtual void OnDisable() {
        IWService<GameControllerService, GameController>.Instance.Manager.OnStopSessionEvent -= OnStopSessionEventHandler;
    }

    protected virtual void OnStopSessionEventHandler() {
        IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(CachedTransform);
    }
    #endregion
}
