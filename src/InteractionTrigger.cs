/*
 * Turns 2D trigger contacts between two InteractionTrigger objects into enter, stay and exit
 * callbacks. On contact, this object calls the other trigger's OnInteract methods with itself as
 * the argument. The other trigger's event then fires with that trigger as source and this one as
 * target. InteractionTriggerType lets handlers tell what kind of trigger they met.
 */
using UnityEngine;
using System;

public class InteractionTrigger : MonoBehaviour
{
	[SerializeField]
	private InteractionTriggerType interactionTriggerType;

	public Action<InteractionTrigger, InteractionTrigger> OnInteractEvent { get; set; }
	public Action<InteractionTrigger, InteractionTrigger> OnInteractStayEvent { get; set; }
	public Action<InteractionTrigger, InteractionTrigger> OnInteractExitEvent { get; set; }

	public InteractionTriggerType InteractionTriggerType 
	{ 
		get
		{
			return interactionTriggerType;
		}
	
		set
		{
			interactionTriggerType = value;
		}
	}

	protected virtual void OnTriggerEnter2D(Collider2D other)
	{
		// Colliders that have no InteractionTrigger are ignored.
		var raiser = other.GetComponent<InteractionTrigger>();
		if (raiser != null)
		{
			raiser.OnInteract(this);
		}
	}

	protected virtual void OnTriggerStay2D(Collider2D other)
	{
		var raiser = other.GetComponent<InteractionTrigger>();
		if (raiser != null)
		{
			raiser.OnInteractStay(this);
		}
	}

	protected virtual void OnTriggerExit2D(Collider2D other)
	{
		var raiser = other.GetComponent<InteractionTrigger>();
		if (raiser != null)
		{
			raiser.OnInteractExit(this);
		}
	}

	public virtual void OnInteract(InteractionTrigger other)
	{
        if (OnInteractEvent != null)
        {
            OnInteractEvent(this, other);
        }
	}

	public virtual void OnInteractStay(InteractionTrigger other)
	{
		if (OnInteractStayEvent != null)
		{
			OnInteractStayEvent(this, other);
		}
	}

	public virtual void OnInteractExit(InteractionTrigger other)
	{
		if (OnInteractExitEvent != null)
		{
			OnInteractExitEvent(this, other);
		}
	}
}
