/*
 * Serializable pair of reward type and amount. ToString prints both, so an amount of 5 appears as
 * Amount=5 in the text.
 */
using System;
using System.Xml.Serialization;

[Serializable()]
public class Reward
{
	#region Variables
	private RewardType rewardType;
	
	private int amount;
	#endregion
	
	#region Properties
	public RewardType RewardType
	{
		get { return this.rewardType; }
		set { this.rewardType = value; }
	}

	public int Amount
	{
		get { return this.amount; }
		set { this.amount = value; }
	}
	#endregion
	
	#region ToString
	public override string ToString ()
	{
		return string.Format ("[Reward: RewardType={0}, Amount={1}]", RewardType, Amount);
	}
	#endregion
}
