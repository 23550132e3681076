/*
 * Serializable stats for one unit: speed, energy, waiting time and health, each with a maximum.
 * Each of these four setters clamps against the current maximum, so set the maximum first. Clone
 * makes a separate copy by round-tripping the object through JsonUtility.
 */
using System;
using UnityEngine;

[Serializable]
public class Unit: ICloneable {

	[SerializeField]
	private float speed;

	[SerializeField]
	private float maxSpeed;

	[SerializeField]
	private float energy;

	[SerializeField]
	private float energyUpSpeed;

	[SerializeField]
	private float energyDownSpeed;

	[SerializeField]
	private float maxEnergy;

	[SerializeField]
	private float maxWaitingTime;

	[SerializeField]
	private float currentWaitingTime;

	[SerializeField]
	private int health;

	[SerializeField]
	private int maxHealth;

	[SerializeField]
	private bool isInvulnerable;

	[SerializeField]
	private int healthRegenAmount;

	[SerializeField]
	private int healthRegenDelay;

    public int HealthRegenAmount { get { return healthRegenAmount; } set { healthRegenAmount = value; } }
    public int HealthRegenDelay { get { return healthRegenDelay; } set { healthRegenDelay = value; } }

	public int Health {
		get {
			return health;
		}

		set {
			// Clamped to 0..MaxHealth, so IsDead turns true at 0. Lowering MaxHealth later does
			// not re-clamp the stored health.
			health = Mathf.Clamp(value, 0, MaxHealth);
		}
	}

	public int MaxHealth {
		get {
			return maxHealth;
		}

		set {
			maxHealth = value;
		}
	}

	public float Speed {
		get {
			return speed;
		}

		set {
			// Example: with MaxSpeed 5, setting 8 stores 5 and setting -1 stores 0.
			speed = Mathf.Clamp(value, 0, MaxSpeed);
		}
	}

	public float CurrentWaitingTime {
		get {
			return currentWaitingTime;
		}
		set {
			currentWaitingTime = Mathf.Clamp(value, 0, MaxWaitingTime);
		}
	}

	public float MaxWaitingTime {
		get {
			return maxWaitingTime;
		}

		set {
			maxWaitingTime = value;
		}
	}

	public float MaxSpeed {
		get {
			return maxSpeed;
		}

		set {
			maxSpeed = value;
		}
	}

	public float Energy {
		get {
			return energy;
		}

		set {
			// The lower bound is 1 rather than 0. UnitController.Move multiplies speed by energy,
			// so a low energy value does not zero the velocity while MaxEnergy is at least 1.
			energy = Mathf.Clamp(value, 1, MaxEnergy);
		}
	}

	public float MaxEnergy {
		get {
			return maxEnergy;
		}

		set {
			maxEnergy = value;
		}
	}

	public float EnergyUpSpeed {
		get {
			return energyUpSpeed;
		}

		set {
			energyUpSpeed = value;
		}
	}

	public float EnergyDownSpeed {
		get {
			return energyDownSpeed;
		}

		set {
			energyDownSpeed = value;
		}
	}

	public bool IsInvulnerable {
	
		get {
			return isInvulnerable;
		}
	
		set {
			isInvulnerable = value;
		}
	}

	public bool IsDead {
		get {
			return health <= 0;
		}
	}

	public override string ToString() {
		return string.Format ("[Unit: Speed={0}, Energy={1}, Waiting={2}]", Speed, Energy, CurrentWaitingTime);
	}

    public object Clone ()
    {
        string jsonString = JsonUtility.ToJson(this);
        Unit unit = JsonUtility.FromJson<Unit>(jsonString);
        return unit;
    }
}
