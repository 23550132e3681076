// Stand-in for BehaviourMachine's blackboards and FsmEvent (Behaviour Machine): the component that
// nodes send events through, and the global table of event ids.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace BehaviourMachine
{
    public class InternalBlackboard : MonoBehaviour
    {
        /// <summary>Sends the event to the StateMachine(s) on this GameObject.</summary>
        public bool SendEvent(int eventID)
        {
            bool handled = false;
            foreach (StateMachine machine in GetComponents<StateMachine>())
            {
                handled |= machine.SendEvent(eventID);
            }
            return handled;
        }
    }

    public class Blackboard : InternalBlackboard
    {
    }

    public class InternalGlobalBlackboard : InternalBlackboard
    {
        // Names for the ids the game hard-codes, after the game's constants. "OnUnitRevived" is
        // RoadObjectUnitDeadState's id: RoadObjectDestroyState's constant of the same name looks it up.
        private static readonly Dictionary<string, int> knownIds = new Dictionary<string, int>
        {
            { "OnUnitDead", 1038703630 },
            { "OnUnitReciveDamage", 1480118242 },
            { "OnUnitRevived", 1937914917 },
            { "OnUnitRevive", 1158381126 },
            { "OnSad", 789548743 },
            { "OnNormal", 1133921285 },
            { "OnSmile", 1248129706 },
        };

        public static readonly int FINISHED = FindIndex("FINISHED");

        /// <summary>The id of an event (or variable) name: the game's hard-coded id, otherwise a
        /// fixed hash of the name (FNV-1a, 31 bits); 0 for no name.</summary>
        public static int FindIndex(string eventName)
        {
            int id;
            if (string.IsNullOrEmpty(eventName))
            {
                return 0;
            }
            if (knownIds.TryGetValue(eventName, out id))
            {
                return id;
            }
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(eventName))
            {
                hash = (hash ^ b) * 16777619;
            }
            return (int)(hash & 0x7fffffff);
        }
    }

    public class GlobalBlackboard : InternalGlobalBlackboard
    {
    }

    [Serializable]
    public class FsmEvent
    {
        public string name;

        public int id
        {
            get { return GlobalBlackboard.FindIndex(name); }
        }
    }
}
