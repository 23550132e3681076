/*
 * Serializable movement data for a road object: speed, maximum speed, acceleration and an integer
 * type.
 */
using System;
using UnityEngine;


[Serializable]
public class RoadObject
{
    [SerializeField]
    private float speed;

    [SerializeField]
    private float maxSpeed;

    [SerializeField]
    private float acceleration;

    private int objectType;

    public int ObjectType
    {
        get
        {
            return objectType;
        }
        set
        {
            objectType = value;
        }
    }

    /// <summary>
    /// Скорость юнита
    /// </summary>
    public float Speed
    {
        get
        {
            return this.speed;
        }
        set
        {
            // Speed is clamped into 0..MaxSpeed when set: with MaxSpeed 5, setting 7 stores 5 and
            // setting -1 stores 0. Raising MaxSpeed later doesn't lift a value that was already
            // clamped.
            this.speed = Mathf.Clamp(value, 0f, MaxSpeed);
        }
    }
    /// <summary>
    /// Максимальная скорость юнита
    /// </summary>
    public float MaxSpeed
    {
        get
        {
            return this.maxSpeed;
        }
        set
        {
            this.maxSpeed = value;
        }
    }
    /// <summary>
    /// Ускорение юнита
    /// </summary>
    public float Acceleration
    {
        get
        {
            return this.acceleration;
        }
        set
        {
            this.acceleration = value;
        }
    }
}
