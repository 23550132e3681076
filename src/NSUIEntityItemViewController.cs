/*
 * Base view that holds one bound entity; InitView and UpdateView both just store it, and
 * subclasses override them to draw.
 */
using UnityEngine;

public class NSUIEntityItemViewController<T> : IWBaseMonoBehaviour
{
	private T currentEntity;

	public T CurrentEntity {
		get {
			return currentEntity;
		}
		set {
			currentEntity = value;
		}
	}

	public virtual void InitView (T entity)
	{
		CurrentEntity = entity;
	}

	public virtual void UpdateView (T entity)
	{
		CurrentEntity = entity;
	}

}
