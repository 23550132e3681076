/*
 * Attached to pooled objects to remember their pool ID and to send them back after a delay. Return
 * starts a timer that Update advances by frame time. When the timer reaches the delay, Update
 * hands the object to the pool service.
 */
using UnityEngine;

public class NSPoolLinker : MonoBehaviour, IFastPoolItem
{
    /// <summary>
    /// float.MaxValue keeps Update idle. OnEnable resets the timer to this value so that a reused
    /// object does not return itself straight away.
    /// </summary>
    private float currentReturnDelay = float.MaxValue;
    private float targetReturnDelay = 1;
    [SerializeField]
    private int currentPoolID;

    public int CurrentPoolID
    {
        get { return currentPoolID; }
        set { currentPoolID = value; }
    }

    public void Return(float delay)
    {
        currentReturnDelay = 0;
        targetReturnDelay = delay;
   
    }

    protected virtual void OnEnable()
    {
        currentReturnDelay = float.MaxValue;
    }

    protected virtual void Update()
    {
        if (currentReturnDelay <= targetReturnDelay)
        {
            currentReturnDelay += Time.deltaTime;

            if (currentReturnDelay >= targetReturnDelay)
            {
                IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(gameObject);
            }
        }
    }
    public void OnFastInstantiate()
    {
    }

    public void OnFastDestroy()
    {
    }
}
