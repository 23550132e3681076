// Stand-in for UnityEngine.Events (Unity engine): UnityEvent, a serialized event whose Invoke calls
// the listeners added to it (the player adds a prefab's persistent calls as listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        // Readonly: a clone of the event starts without the original's runtime listeners.
        private readonly List<Action> listeners = new List<Action>();

        internal void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (Action call in listeners.ToArray())
            {
                call();
            }
        }
    }
}
