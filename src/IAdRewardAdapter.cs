/// <summary>
/// Holds the reward an ad should grant and applies it once earned.
/// </summary>
public interface IAdRewardAdapter
{
    AdReward TargetReward { get; set; }

    void ApplyReward();
}
