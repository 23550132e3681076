/*
 * Carries a settable damage amount and the sender Transform, which only the constructor sets.
 */
using UnityEngine;

public class Damage
{
	private int amount;
	private Transform sender;

	public Damage(Transform sender)
	{
		this.sender = sender;
	}

	public int Amount 
	{
		get
		{
			return amount;
		}

		set
		{
			amount = value;
		}
	}

	public Transform Sender 
	{
		get
		{
			return sender;
		}
	}
}
