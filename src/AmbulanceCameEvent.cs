/*
 * Event raised by the ambulance come node, carrying the ambulance's transform.
 */
using UnityEngine;

public class AmbulanceCameEvent : GameEvent
{
    public Transform AmbulanceTransform { get; set; }
}
