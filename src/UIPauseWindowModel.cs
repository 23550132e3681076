/*
 * Holds the active mission list that the pause window view displays.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPauseWindowModel : IWWindowModel
{
    public List<Mission> CurrentMissions
    {
        get; set;
    }
}
