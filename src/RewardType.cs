// Saved as a number in the profile (Order.Reward).
public enum RewardType
{
    Coins = 0
}
