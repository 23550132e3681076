/*
 * Scene-side holder for one Bonus, set through Init or the serialized field, and read by
 * BonusActivateNode on activation.
 */
using UnityEngine;
using BehaviourMachine;

public class BonusContainerController : CoreObjectController
{
    [SerializeField]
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
}
