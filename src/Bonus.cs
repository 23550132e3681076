/*
 * Holds one bonus's settings as plain serializable data: its type, a resource uid, a default and a
 * current duration, a fly duration and a weight. It has no logic of its own. BonusActivateNode
 * reads BonusType and Duration from the bonus held by a BonusContainerController to start that
 * bonus or extend it.
 */
using UnityEngine;
using System;

[Serializable]
public class Bonus
{
    private string resourceUid;
    private BonusType bonusType;

    private int defaultDuration;
    /// <summary>
    /// Duration is the value BonusActivateNode passes to RestartDuration when a bonus of the same
    /// type is already running.
    /// </summary>
    private int duration;

    private float flyDuration;
    private float weight;

    public float Weight
    {
        get
        {
            return this.weight;
        }
        set
        {
            this.weight = value;
        }
    }

    public int DefaultDuration
    {
        get
        {
            return this.defaultDuration;
        }
        set
        {
            this.defaultDuration = value;
        }
    }

    public string ResourceUid
    {
        get
        {
            return this.resourceUid;
        }
        set
        {
            this.resourceUid = value;
        }
    }

    public float FlyDuration
    {
        get
        {
            return this.flyDuration;
        }
        set
        {
            this.flyDuration = value;
        }
    }

    public BonusType BonusType
    {
        get
        {
            return this.bonusType;
        }
        set
        {
            this.bonusType = value;
        }
    }

    public int Duration
    {
        get
        {
            return this.duration;
        }
        set
        {
            this.duration = value;
        }
    }
}
