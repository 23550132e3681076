/*
 * Stores a player's level and the experience gained toward the next one. GetTargetExpForLevel
 * gives the experience needed to leave a level. AddExp moves up through levels and carries
 * leftover experience forward.
 */
using System;

[Serializable]
public class PlayerLevel
{
    private int currentExp;
    private int currentLevel = 1;

    #region public fields

    public int CurrentLevel
    {
        get { return currentLevel; }
        set { currentLevel = value; }
    }

    public int CurrentExp
    {
        get { return currentExp; }
        set { currentExp = value; }
    }

    public int TargetExp
    {
        get { return GetTargetExpForLevel(CurrentLevel); }
    }
    #endregion

    public int GetTargetExpForLevel(int level)
    {
        int defaultRequiremend = 100;
        int result = defaultRequiremend;

        switch (level)
        {
            case 1:
                result = 250;
                break;
            case 2:
                result = 1750;
                break;
            case 3:
                result = 13500;
                break;
            case 4:
                result = 71000;
                break;
            case 5:
                result = 165000;
                break;
            case 6:
                result = 330000;
                break;
            case 7:
                result = 850000;
                break;
            case 8:
                result = 1900000;
                break;
            case 9:
                result = 4500000;
                break;
            case 10:
                result = 10000000;
                break;
            // Levels above 10 scale linearly: level 11 needs 10000000 * 3 = 30000000.
            default:
                result = 10000000*(level - 8);
                break;
        }

        return result;
    }

    /// <summary>
    /// Recurses once per level gained and returns true if any level was gained. For example, at
    /// level 1 with 200 exp, adding 100 reaches the 250 target. The level becomes 2 and the
    /// overflow is 100 - (250 - 200) = 50. The recursive call then stores 50 against the 1750
    /// target and returns true.
    /// </summary>
    public bool AddExp(int exp, bool isLevelUp = false)
    {
        int targetExpToLevelUp = GetTargetExpForLevel(currentLevel);

        if (exp + currentExp >= targetExpToLevelUp)
        {
            currentLevel++;

            int expOverflow = exp - (targetExpToLevelUp - currentExp);
            currentExp = 0;

            return AddExp(expOverflow, true);
        }

        currentExp += exp;
        return isLevelUp;
    }
}
