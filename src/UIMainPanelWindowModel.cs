/*
 * Carries the callback the main panel controller raises with a tab index from 0 to 3.
 */
using System;
using UnityEngine;

public class UIMainPanelWindowModel : IWWindowModel
{
    public Action<int> OnTabSelectEvent
    {
        get;
        set;
    }
}
