/*
 * Carries a trophy; the session controller adds coin trophies to the session coins.
 */
using UnityEngine;

public class GetTrophyEvent : GameEvent
{
    public Trophy CurrentTrophy { get; set; }
}
