/*
 * Looks up a part Transform for a UnitType through a serialized resource container. The two
 * [Serializable] closed subclasses below give the generic linker and container concrete types that
 * the Inspector can store.
 */
using UnityEngine;
using System;

public class UnitPartViewLinker : MonoBehaviour {

    #region Fields
    [SerializeField]
    private UnitPartLinkerContainer unitPartLinkerContainer;
    #endregion

    #region Methods
    public virtual Transform GetPart(UnitType unitType) {
        return unitPartLinkerContainer.GetResourceByType(unitType);
    }
    #endregion
}

[Serializable]
public class UnitPartLinker : NSResourceLinker<UnitType, Transform>{
    
    #region Methods
    #endregion
}

[Serializable]
public class UnitPartLinkerContainer : NSResourceContainer<UnitType, Transform, UnitPartLinker>{
    
    #region Methods
    #endregion
}
