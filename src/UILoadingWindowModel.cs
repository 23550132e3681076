/*
 * Holds the loading window's target scene and its show and close callbacks, each taking an
 * animation flag.
 */
using System;
using UnityEngine;

public class UILoadingWindowModel : IWWindowModel
{
    public Action<bool> OnShowLoadingEvent
    {
        get;
        set;
    }

    public Action<bool> OnCloseLoadingEvent
    {
        get;
        set;
    }

    public string TargetScene
    {
        get;
        set;
    }
}
