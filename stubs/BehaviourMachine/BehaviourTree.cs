// Stand-in for Behaviour Machine's behaviour-tree state: a state that runs its ActionNodes as one
// sequence. Awake: every node's Awake. Entered (OnEnable): every node's OnEnable. Each Update,
// from the first node: Start (once per entry), then Update; Success or Complete goes on to the
// next node, Running, Ready or Failure stops there until the next frame. The first frame on which
// every node succeeds sends FINISHED. Left (OnDisable): End of the started nodes, then OnDisable.
using UnityEngine;

namespace BehaviourMachine
{
    public class BehaviourTree : StateBehaviour
    {
        public ActionNode[] nodes = new ActionNode[0];

        private bool finished;

        private void Awake()
        {
            InternalBlackboard board = GetComponent<InternalBlackboard>();
            if (board == null)
            {
                board = gameObject.AddComponent<Blackboard>();
            }
            foreach (ActionNode node in nodes)
            {
                node.self = gameObject;
                node.blackboard = board;
                node.root = nodes[0];
                node.active = false;
                node.started = false;
                node.Awake();
            }
        }

        private void OnEnable()
        {
            finished = false;
            foreach (ActionNode node in nodes)
            {
                if (!isActiveAndEnabled)
                {
                    return;
                }
                node.active = true;
                node.OnEnable();
            }
        }

        private void Update()
        {
            foreach (ActionNode node in nodes)
            {
                if (!node.started)
                {
                    node.started = true;
                    node.Start();
                }
                if (!isActiveAndEnabled)
                {
                    return;
                }
                Status status = node.Update();
                if (!isActiveAndEnabled || (status != Status.Success && status != Status.Complete))
                {
                    return;
                }
            }
            if (!finished)
            {
                finished = true;
                SendEvent(GlobalBlackboard.FINISHED);
            }
        }

        private void OnDisable()
        {
            foreach (ActionNode node in nodes)
            {
                if (node.started)
                {
                    node.started = false;
                    node.End();
                }
            }
            foreach (ActionNode node in nodes)
            {
                if (node.active)
                {
                    node.active = false;
                    node.OnDisable();
                }
            }
        }
    }
}
