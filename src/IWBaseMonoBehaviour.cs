/*
 * A base component that looks up its own Transform, RectTransform, Collider and Rigidbody
 * components on first use and caches them. Setters can replace a cached reference.
 */
using UnityEngine;

public class IWBaseMonoBehaviour : MonoBehaviour {

	Transform cachedTransform;
	RectTransform cachedRectTransform;
	Collider cachedCollider;
	Rigidbody cachedRigidbody;
	Rigidbody2D cachedRigidbody2D;


	public RectTransform CachedRectTransform {
		get {
			// Unity's null test also catches destroyed components, so a destroyed entry is fetched
			// again. On objects without a RectTransform the lookup repeats on every call and
			// returns null.
			if (cachedRectTransform == null) {
				cachedRectTransform = transform.GetComponent<RectTransform> ();
			}
			return cachedRectTransform;
		}
		set {
			cachedRectTransform = value;
		}
	}

	public Transform CachedTransform {
		get {
			if (cachedTransform == null) {
				cachedTransform = transform;
			}
			return cachedTransform;
		}
		set {
			cachedTransform = value;
		}
	}

	public Collider CachedCollider {
		get {
			if (cachedCollider == null) {
				cachedCollider = GetComponent<Collider>();
			}
			return cachedCollider;
		}
		set {
			cachedCollider = value;
		}
	}

	public Rigidbody CachedRigidbody {
		get {
			if (cachedRigidbody == null) {
				cachedRigidbody = GetComponent<Rigidbody>();
			}
			return cachedRigidbody;
		}
		set {
			cachedRigidbody = value;
		}
	}

	public Rigidbody2D CachedRigidbody2D {
		get {
			if (cachedRigidbody2D == null) {
				cachedRigidbody2D = GetComponent<Rigidbody2D>();
			}
			return cachedRigidbody2D;
		}
		set {
			cachedRigidbody2D = value;
		}
	}

	#region Turn on/off

	/// <summary>
	/// Virtual so subclasses can act when the object is shown or hidden.
	/// </summary>
	public virtual void SetActiveState(bool state){
		gameObject.SetActive(state);
	}

	#endregion

}
