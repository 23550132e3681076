/*
 * A state behaviour whose OnEnable hook has no body.
 */
using UnityEngine;
using BehaviourMachine;

public class PizzaDropState : StateBehaviour
{
    protected virtual void OnEnable()
    {

    }
}
