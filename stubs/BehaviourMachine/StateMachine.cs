// Stand-in for BehaviourMachine.StateMachine and ParentBehaviour (Behaviour Machine): a finite
// state machine whose states are components on its own GameObject; the enabled state is the
// active one.
//
// Data form (plain serialized fields, so a prefab sets them and Instantiate clones them):
// - StateMachine: `startState` (the stateName enabled whenever the machine is enabled; empty: the
//   first state component) and `transitions`, a list of {from, eventName, to} state names; an
//   empty `from` matches any state. The first transition matching the enabled state and the
//   event's id (GlobalBlackboard.FindIndex(eventName), "FINISHED" included) switches states.
// - Every other InternalStateBehaviour component on the object (the game's StateBehaviours and
//   BehaviourTree) is a state, named by its `stateName`. States start disabled; the machine
//   enables only its enabled state (OnEnable = entered, OnDisable = left).
// - BehaviourTree: `nodes`, the tree's ActionNodes in sequence order, each an element of its own
//   node type (the prefab names the type) holding that node's serialized fields (FsmEvent fields
//   as {"name": "..."}). See BehaviourTree.cs for how they run.
// - The object also carries a Blackboard (added by the tree if missing); nodes send events to it.
using System;
using System.Linq;

namespace BehaviourMachine
{
    public class ParentBehaviour : StateBehaviour
    {
        private InternalStateBehaviour current;

        public ParentBehaviour()
        {
            enabled = true;
        }

        public InternalStateBehaviour[] states
        {
            get { return GetComponents<InternalStateBehaviour>().Where(state => state != this).ToArray(); }
        }

        public InternalStateBehaviour enabledState
        {
            get { return current; }
        }

        public void EnableState(InternalStateBehaviour state)
        {
            InternalStateBehaviour previous = current;
            current = state;
            if (previous != null && previous != state)
            {
                previous.enabled = false;
            }
            if (state != null && current == state)
            {
                state.enabled = true;
            }
        }
    }

    public class StateMachine : ParentBehaviour
    {
        [Serializable]
        public class Transition
        {
            public string from;
            public string eventName;
            public string to;
        }

        public string startState;
        public Transition[] transitions = new Transition[0];

        private void OnEnable()
        {
            InternalStateBehaviour[] all = states;
            foreach (InternalStateBehaviour state in all)
            {
                state.enabled = false;
            }
            EnableState(string.IsNullOrEmpty(startState) ? all.FirstOrDefault() : FindState(startState));
        }

        private void OnDisable()
        {
            EnableState(null);
        }

        public override bool SendEvent(int eventID)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }
            string from = enabledState != null ? enabledState.stateName : null;
            foreach (Transition transition in transitions)
            {
                if (GlobalBlackboard.FindIndex(transition.eventName) == eventID
                    && (string.IsNullOrEmpty(transition.from) || transition.from == from))
                {
                    EnableState(FindState(transition.to));
                    return true;
                }
            }
            return false;
        }

        private InternalStateBehaviour FindState(string name)
        {
            return states.FirstOrDefault(state => state.stateName == name);
        }
    }
}
