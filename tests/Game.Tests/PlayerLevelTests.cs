/*
 * Checks PlayerLevel's carry-over of experience and Ability's multiplier lookup on plain objects,
 * without running the game.
 */
using Xunit;

public class PlayerLevelTests
{
    [Fact]
    public void ExperienceCarriesOverAcrossSeveralLevels()
    {
        var level = new PlayerLevel { CurrentLevel = 1 };

        Assert.False(level.AddExp(249));
        // The sum splits as 1 to finish level 1, 1750 for level 2 and 10 left over, so the call
        // reports a level-up and level 3 keeps 10.
        Assert.True(level.AddExp(1 + 1750 + 10));

        Assert.Equal(3, level.CurrentLevel);
        Assert.Equal(10, level.CurrentExp);
        Assert.Equal(13500, level.TargetExp);
    }

    [Fact]
    public void AnAbilityMultipliesByItsLastMultiplierPastTheEndAndByOneWithNone()
    {
        var ability = new Ability();
        Assert.Equal(1, ability.GetMultiplierForIndex(0));

        ability.Multipliers.AddRange(new[] { 1, 2, 3 });
        Assert.Equal(3, ability.GetMultiplierForIndex(5));
    }
}
