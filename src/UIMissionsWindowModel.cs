/*
 * Holds the active mission list that the missions window view displays.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMissionsWindowModel : UIMainPanelModel
{
    public List<Mission> CurrentMissions
    {
        get; set;
    }
}
