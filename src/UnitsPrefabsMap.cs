/*
 * Closes the generic prefab link and container types over UnitType as serializable concrete
 * classes.
 */
using System;

[Serializable]
public class UnitsPrefabPair : PrefabLinker<UnitType>
{
}

[Serializable]
public class UnitsPrefabsMap : PrefabsContainer<UnitType, UnitsPrefabPair>
{
}
