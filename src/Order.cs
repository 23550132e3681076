/*
 * Holds one delivery order's state: target and current streets, complexity, coin reward, region,
 * item type, cooldown and customer. Tips and experience are computed by OrderManager, reached
 * through the service locator. Cooldown readiness is tracked by an NSTimerManager timer keyed by
 * Uid: RestoreOrder starts it, UnlockOrder stops it and IsReady checks for it.
 */
using System;
using UnityEngine;

[Serializable]
public class Order
{
    private bool isCanceled;
    private int targetStreetsAmount;
    /// <summary>
    /// Street progress is left out of serialization, so a deserialized order has 0 here.
    /// </summary>
    [NonSerialized]
    private int currentStreetsAmount;
    private int complexity;
    private Reward reward;
    private string regionUid;
    private string uid;
    private string generatedUid;
    private OrderItemType orderItemType;
    private int cooldown;
    private Customer customer;
    
    public Customer Customer
    {
        get { return customer; }
        set { customer = value; }
    }

    public bool IsCanceled
    {
        get { return isCanceled; }
        set { isCanceled = value; }
    }

    public string Uid
    {
        get { return uid; }
        set { uid = value; }
    }

    public string GeneratedUid
    {
        get { return generatedUid; }
        set { generatedUid = value; }
    }

    public int Cooldown
    {
        get { return cooldown; }
        set { cooldown = value; }
    }

    public OrderItemType OrderItemType
    {
        get { return orderItemType; }
        set { orderItemType = value; }
    }

    public string RegionUid
    {
        get { return regionUid; }
        set { regionUid = value; }
    }

    public int TargetStreetsAmount
    {
        get { return targetStreetsAmount; }
        set { targetStreetsAmount = value; }
    }

    public int CurrentStreetsAmount
    {
        get { return currentStreetsAmount; }
        set { currentStreetsAmount = value; }
    }

    public int Complexity
    {
        get { return complexity; }
        set { complexity = value; }
    }

    public Reward Reward
    {
        get { return reward; }
        set { reward = value; }
    }

    /// <summary>
    /// True once progress reaches the target, so 6 of 6 streets counts; a target of 0 or less
    /// counts as delivered at once.
    /// </summary>
    public bool IsDelivered
    {
        get { return CurrentStreetsAmount >= TargetStreetsAmount; }
    }

    /// <summary>
    /// Tips are 20% of OrderManager's result reward, truncated, so 8 coins give 1.
    /// </summary>
    public virtual int GetTargetTips()
    {
        return (int) (IWService<OrderService, OrderManager>.Instance.Manager.GetResultRewardAmount(this) * 0.2f);
    }

    public virtual int GetTargetExp()
    {
        return IWService<OrderService, OrderManager>.Instance.Manager.GetTargetExpForOrder(this);
    }

    /// <summary>
    /// Sums the ints' hash codes (for an int, its own value) with the hash of Time.time and a
    /// random draw from 0 to 999. Reward must be set before calling this.
    /// </summary>
    public virtual string GenerateUid()
    {
        var seed = complexity.GetHashCode() + TargetStreetsAmount.GetHashCode() + Reward.Amount.GetHashCode() + Time.time.GetHashCode() + UnityEngine.Random.Range(0, 1000).GetHashCode();
        return seed.ToString();
    }

    public float GetComplexityCoef()
    {
        // Mathf.Lerp clamps t, so complexity equal to MaxOrderComplexity gives 0.7, half of it
        // gives 1.15 and 0 gives 1.6.
        var coef = Mathf.Lerp(1.6f, 0.7f, ((float) complexity) / (float) IWService<ConfigService, RRConfig>.Instance.Manager.MaxOrderComplexity);
        return coef;
    }

    public virtual void RestartOrder()
    {
        currentStreetsAmount = 0;
    }
    
    public virtual void RestoreOrder()
    {
        // Cooldown is in seconds and is converted to TimeSpan ticks for the timer.
        IWService<NSTimerService, NSTimerManager>.Instance.Manager.StartTimer(Uid, System.TimeSpan.FromSeconds(Cooldown).Ticks);
    }

    public virtual void UnlockOrder()
    {
        var timer = IWService<NSTimerService, NSTimerManager>.Instance.Manager.GetTimerController(Uid);
        if (timer != null)
        {
            timer.StopTimer();
        }
    }

    /// <summary>
    /// An order is ready when no timer controller exists for its Uid.
    /// </summary>
    public bool IsReady()
    {
        var timer = IWService<NSTimerService, NSTimerManager>.Instance.Manager.GetTimerController(Uid);
        if (timer == null)
        {
            return true; 
        }
        
        return false;
    }

    /// <summary>
    /// Fetches the customer lazily and tags it with a freshly generated uid rather than this
    /// order's Uid.
    /// </summary>
    public virtual Customer GetActiveCustomer()
    {
        if (customer == null)
        {
            customer = IWService<CustomersService, CustomersManager>.Instance.Manager.GetCustomerForOrder(this);
            customer.OrderUid = GenerateUid();
        }

        return customer;
    }
}
