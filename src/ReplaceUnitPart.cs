/*
 * Replaces this object's children with the part prefab for a unit type, both in play mode and in
 * the editor. On enable it uses the profile's selected unit when a profile manager exists. A
 * context menu entry runs the same swap with testUnitType.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ReplaceUnitPart : MonoBehaviour
{
	[SerializeField]
	private UnitPartViewLinker unitPartViewLinker;

	[SerializeField]
	private UnitType testUnitType;

	private Transform objectInstance;

	protected virtual void OnEnable()
	{
		if(IWService<ProfileService, IProfileManager>.Instance.Manager != null)
		{
			UnitType selectedUnitType = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit;
			ReplacePart(selectedUnitType);
		}
	}

	[ContextMenu("TestReplaceUnitPart")]
	public virtual void TestReplaceUnitPart()
	{
		ReplacePart(testUnitType);
	}

	public virtual void ReplacePart(UnitType currentUnitType)
	{
		// Children are removed from last to first, because DestroyImmediate detaches a child at
		// once and would shift the indices of a forward loop.
		for(int i = transform.childCount - 1; i >= 0; i--)
		{
			Transform child = transform.GetChild(i);
			if(Application.isPlaying)
			{
				Destroy(child.gameObject);
			}
			else
			{
				// Outside play mode Unity does not allow Destroy, so DestroyImmediate is used
				// there.
				DestroyImmediate(child.gameObject);
			}
		}

		// The part is set to a local identity pose after parenting, so it sits exactly on this
		// object.
		objectInstance = Instantiate(unitPartViewLinker.GetPart(currentUnitType));
		objectInstance.SetParent(transform);
		objectInstance.localPosition = Vector3.zero;
		objectInstance.localRotation = Quaternion.identity;
		objectInstance.localScale = Vector3.one;
	}
}
