/*
 * Manual test setup for pooled animator resets. Start registers a new pool manager, context-menu
 * actions create or return one pooled instance of a prefab, and keys drive the same actions at
 * runtime.
 */
using UnityEngine;

public class TestAnimatorReset : MonoBehaviour
{
    [SerializeField]
    private Transform sourcePrefab;
    [SerializeField]
    private Transform instanceObject;

    public virtual void Start()
    {
        NSPoolManager poolManager = new NSPoolManager();
        NSPoolService.Instance.SetManager(poolManager);
    }

    [ContextMenu("Return to pool")]
    public void ReturnToPool()
    {
        NSPoolService.Instance.Manager.Return(instanceObject);
    }

    [ContextMenu("Create from pool")]
    public void CreateFromPool()
    {
        instanceObject = NSPoolService.Instance.Manager.Create<Transform>(sourcePrefab, true);
    }

    public void Update()
    {
        // W restarts the Idle state on layer 0 from its beginning; E creates an instance and R
        // returns it through the pool.
        if (Input.GetKeyUp(KeyCode.W))
        {
            Animator animator = instanceObject.GetComponentInChildren<Animator>();
            animator.Play("Idle", 0, 0f);
        }
        if (Input.GetKeyUp(KeyCode.E))
        {
            CreateFromPool();
        }
        if (Input.GetKeyUp(KeyCode.R))
        {
            ReturnToPool();
        }
        if (Input.GetKeyUp(KeyCode.Q))
        {
            // Q also applies the change with Update(0) before Rebind resets the animator's
            // bindings.
            Animator animator = instanceObject.GetComponentInChildren<Animator>();
            animator.Play("Idle", 0, 0f);
            animator.Update(0f);
            animator.Rebind();
        }
    }
}
