/*
 * One layer of a window, holding the camera that draws it; the UI manager sets that camera's depth
 * to stack windows.
 */
using System;
using UnityEngine;

[Serializable]
public class IWUILayer
{
    #region Variables

    [SerializeField]
    private Camera viewCamera;

    #endregion

    #region Properties

    public Camera ViewCamera
    {
        get
        {
            return viewCamera;
        }
    }

    #endregion
}
