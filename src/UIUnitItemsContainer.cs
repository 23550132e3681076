/*
 * Defines serializable prefab linker and container types keyed by unit type, and the unit carousel
 * container. The container uses its serialized unit cell as the template cloned for each unit.
 */
using System;
using UnityEngine;

[Serializable]
public class UnitPreviewLinker : PrefabLinker<UnitType>
{
}

[Serializable]
public class UnitPreviewContainer : PrefabsContainer<UnitType,UnitPreviewLinker>
{
}

public class UIUnitItemsContainer : NSUIEntityItemContainer<UnitStorageItem>
{
	[SerializeField]
	private UIUnitItemViewController unitViewController;

	protected override void Awake ()
	{
		base.Awake ();
		// CreateItem dereferences this template, so it has to be assigned before any unit list is
		// turned into views.
		DefaultEntityItemViewController = unitViewController;
	}
}
