/*
 * Runtime controller of an active bonus: Init stores the Bonus, and RestartDuration forwards the
 * new duration to whatever handler is assigned to OnRestartDurationEvent, doing nothing when none
 * is set.
 */
using System;

public class BonusController : CoreObjectController
{
    public Action<int> OnRestartDurationEvent
    {
        get;
        set;
    }

    private Bonus currentBonus;

    public Bonus CurrentBonus
    {
        get
        {
            return this.currentBonus;
        }
        set
        {
            this.currentBonus = value;
        }
    }

    public virtual void Init(Bonus bonus)
    {
        this.CurrentBonus = bonus;
    }

    public virtual void RestartDuration(int targetDuration)
    {
        if (OnRestartDurationEvent != null)
        {
            OnRestartDurationEvent(targetDuration);
        }
    }
}
