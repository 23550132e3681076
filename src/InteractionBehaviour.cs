/*
 * Finds every InteractionTrigger under this object in Awake and relays their enter, stay and exit
 * callbacks through its own three Action properties. Listeners can then subscribe here once rather
 * than to each child trigger. The relays are attached in OnEnable and detached in OnDisable, so
 * events flow only while this component is enabled. Setting IsInteractable switches the trigger
 * GameObjects on or off, which also switches their 2D trigger callbacks.
 */
using UnityEngine;
using System;

public class InteractionBehaviour : MonoBehaviour
{
	/// <summary>
	/// Filled in Awake; IsInteractable, OnEnable and OnDisable iterate it, so they rely on Awake
	/// having run first.
	/// </summary>
	private InteractionTrigger[] triggers;
	private bool isInteractable = true;

    public Action<InteractionTrigger, InteractionTrigger> OnInteractEvent {get;set;}
    public Action<InteractionTrigger, InteractionTrigger> OnInteractStayEvent {get;set;}
    public Action<InteractionTrigger, InteractionTrigger> OnInteractExitEvent {get;set;}

    public virtual bool IsInteractable {
        get {
            return isInteractable;
        }

        set {
            isInteractable = value;
            // A deactivated trigger GameObject gets no 2D trigger callbacks, so no interaction
            // events reach the relays while this is false.
            foreach (InteractionTrigger next in triggers) {
                next.gameObject.SetActive(isInteractable);
            }
        }
    }

	protected virtual void Awake()
	{
		triggers = GetComponentsInChildren<InteractionTrigger>();
	}

	protected virtual void OnEnable()
	{
		foreach(InteractionTrigger next in triggers)
		{
			next.OnInteractEvent += new Action<InteractionTrigger, InteractionTrigger>(OnInteractEventHandler);
			next.OnInteractStayEvent += new Action<InteractionTrigger, InteractionTrigger>(OnInteractStayEventHandler);
			next.OnInteractExitEvent += new Action<InteractionTrigger, InteractionTrigger>(OnInteractExitEventHandler);	
		}
	}

	protected virtual void OnDisable()
	{
		foreach(InteractionTrigger next in triggers)
		{
			// Removing a newly built delegate works because delegates for the same target and
			// method compare equal.
			next.OnInteractEvent -= new Action<InteractionTrigger, InteractionTrigger>(OnInteractEventHandler);
			next.OnInteractStayEvent -= new Action<InteractionTrigger, InteractionTrigger>(OnInteractStayEventHandler);
			next.OnInteractExitEvent -= new Action<InteractionTrigger, InteractionTrigger>(OnInteractExitEventHandler);	
		}
	}

	private void OnInteractEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
        if (OnInteractEvent != null)
        {
            OnInteractEvent(source, target);
        }
	}

	private void OnInteractStayEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		if (OnInteractStayEvent != null)
		{
			OnInteractStayEvent(source, target);
		}
	}

	private void OnInteractExitEventHandler(InteractionTrigger source, InteractionTrigger target)
	{
		if (OnInteractExitEvent != null)
		{
			OnInteractExitEvent(source, target);
		}
	}
}
