// Stand-in for BehaviourMachine.ActionNode and Status (Behaviour Machine): a behaviour tree's
// action, a plain serialized object held by its BehaviourTree, which runs it (see BehaviourTree.cs).
using System;
using UnityEngine;

namespace BehaviourMachine
{
    /// <summary>A node's result; Complete counts as Success.</summary>
    public enum Status
    {
        Ready,
        Running,
        Success,
        Failure,
        Complete
    }

    [Serializable]
    public abstract class ActionNode
    {
        internal bool active;
        internal bool started;

        /// <summary>The GameObject of the tree.</summary>
        public GameObject self { get; internal set; }

        public InternalBlackboard blackboard { get; internal set; }

        /// <summary>The tree's first node.</summary>
        public ActionNode root { get; internal set; }

        public virtual void Awake()
        {
        }

        public virtual void OnEnable()
        {
        }

        public virtual void Start()
        {
        }

        public abstract Status Update();

        public virtual void End()
        {
        }

        public virtual void OnDisable()
        {
        }

        protected static T[] FindObjectsOfType<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectsOfType<T>();
        }
    }
}
