// Stand-in for BehaviourMachine.InternalStateBehaviour and StateBehaviour (Behaviour Machine): a
// state of the StateMachine on the same GameObject; it is enabled while it is the active state.
using UnityEngine;

namespace BehaviourMachine
{
    public class InternalStateBehaviour : MonoBehaviour
    {
        public string stateName;

        public InternalStateBehaviour()
        {
            enabled = false;
        }

        /// <summary>Sends the event to the machine while this is its enabled state.</summary>
        public virtual bool SendEvent(int eventID)
        {
            StateMachine machine = GetComponent<StateMachine>();
            return machine != null && machine.enabledState == this && machine.SendEvent(eventID);
        }
    }

    public class StateBehaviour : InternalStateBehaviour
    {
    }
}
