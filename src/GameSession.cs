/*
 * Holds the mutable state of one play session: the order being played, its state, coins, revives,
 * collected consumables, and the active and used bonus lists. All of these are exposed through
 * plain getters and setters. CancelSession and RestartSession only change CurrentState.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSession {

	private Dictionary<ConsumableItemType, int> collectedItems = new Dictionary<ConsumableItemType, int>();
	public Dictionary<ConsumableItemType, int> CollectedItems { get { return collectedItems; } set { collectedItems = value; } }

	private int coins;

	private List<BonusType> activeBonuses = new List<BonusType>();
	private List<BonusType> usedBonuses = new List<BonusType>();
	
	private Order currentOrder;
	public Order CurrentOrder { get { return currentOrder; } set { currentOrder = value; } }

	private GameSessionState currentState; 
	public GameSessionState CurrentState { get { return currentState; } set { currentState = value; } }

	public GameSession()
	{
		activeBonuses = new List<BonusType>();
		usedBonuses = new List<BonusType>();
	}

	public List<BonusType> UsedBonuses { get { return usedBonuses; } set { usedBonuses = value; } }
	
	public int Coins { get { return coins; } set { coins = value; } }

	private int revivesAmount; 
	public int RevivesAmount { get { return revivesAmount; } set { revivesAmount = value; } }
	
	public List<BonusType> ActiveBonuses { get { return activeBonuses; } set { activeBonuses = value; } }
	
	public virtual void CancelSession() {
		currentState = GameSessionState.Canceled;
	}

	public virtual void RestartSession() {
		currentState = GameSessionState.Restarted;
	}

	/// <summary>
	/// Adds the order's target tips, its reward amount and the session coins, so 20 + 100 + 15
	/// gives 135. CurrentOrder must be set before this is called.
	/// </summary>
	public int CalculateTargetReward() {
		int result = CurrentOrder.GetTargetTips() + CurrentOrder.Reward.Amount + Coins;
		return result;
	}
}
