/// <summary>
/// Names, by its uid string, the reward that a rewarded ad grants.
/// </summary>
public class AdReward
{
    public string RewardUid { get; set; }
}
