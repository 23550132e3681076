/*
 * Builds, looks up and prices delivery orders from OrderData templates held by its
 * DataStorageManager base. GenerateNextOrder and GenerateReplacedOrder seed UnityEngine.Random
 * from the region and pick a template. They then fill the order through GetTargetStreets,
 * GetComplexity, GetOrderCooldown and GetReward before giving it a uid. Active orders live in the
 * profile's ActiveOrders list, which GetOrdersForRegion, GetActiveOrderByUid and ReplaceOrder read
 * or change. Coins come from a recursive per-street curve scaled by region level. Experience comes
 * from streets and complexity, scaled the same way and then by an ability multiplier.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

public class OrderManager : DataStorageManager<OrderData>
{
    /// <summary>
    /// Each extra street multiplies the previous street's coin value by CoinsRewardCoef1 /
    /// CoinsRewardCoef2 (about 1.0222) and adds RewardForEachStreet; see GetCoinsCoefForStreet.
    /// </summary>
    public const float CoinsRewardCoef1 = 1.012f;
    public const float CoinsRewardCoef2 = 0.99f;
    public const float RewardForEachStreet = 2.25f;
    
    private Order selectedOrder;

    /// <summary>
    /// Maps region level to a multiplier used for both coin rewards and order experience; levels
    /// not listed leave the value unscaled.
    /// </summary>
    private Dictionary<int, float> coinsMulCoef = new Dictionary<int, float>()
    {
        {1, 1f},
        {2, 1.2f},
        {3, 1.4f},
        {4, 1.8f},
        {5, 2f},
        {6, 2.4f},
    };
    
    
    /// <summary>
    /// Inclusive lower bounds per region level, paired with complexityRangeTo below. GetComplexity
    /// uses them only when the level is in both tables, so level 4 gives 3 or 4.
    /// </summary>
    private Dictionary<int, int> complexityRangeFrom = new Dictionary<int, int>()
    {
        {1, 1},
        {2, 2},
        {3, 3},
        {4, 3},
        {5, 3},
        {6, 3},
    };
    
    
    private Dictionary<int, int> complexityRangeTo = new Dictionary<int, int>()
    {
        {1, 2},
        {2, 2},
        {3, 4},
        {4, 4},
        {5, 5},
        {6, 5},
    };

    /// <summary>
    /// Plain storage for the chosen order; nothing in this class reads it.
    /// </summary>
    public Order SelectedOrder
    {
        get { return selectedOrder; }
        set { selectedOrder = value; }
    }

    /// <summary>
    /// Linear scan over all stored templates. If nothing matches, the list is empty and the
    /// generators' dataList index then throws.
    /// </summary>
    public List<OrderData> GetOrdersDataByType(OrderItemType orderItemType)
    {
        var resultList = new List<OrderData>();
        foreach (var item in StorageItems)
        {
            if (item.OrderItemType == orderItemType)
            {
                resultList.Add(item);
            }
        }

        return resultList;
    }

    /// <summary>
    /// Keeps the order of GetAllOrderItems and drops item types no team unit can deliver. The last
    /// entry is therefore the latest item in that fixed list that the team covers.
    /// </summary>
    public virtual List<OrderItemType> GetLearnedItems()
    {
        var allOrderItems = GetAllOrderItems();

        var learnedItems = new List<OrderItemType>();
        for (int i = 0; i < allOrderItems.Count; i++)
        {
            if (IsCanDeliver(allOrderItems[i]))
            {
                learnedItems.Add(allOrderItems[i]);
            }

        }

        return learnedItems;
    }

    public virtual Order GenerateReplacedOrder(Region region, Order prevOrder)
    {
        var profile = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile;
        var orders = IWService<OrderService, OrderManager>.Instance.Manager.GetOrdersForRegion(region);

        if (prevOrder == null)
        {
            // Seeding with the region uid's hash plus the current order count makes the template
            // pick repeat for the same region and count. With a previous order, Order's default
            // object hash is used instead.
            UnityEngine.Random.seed = region.Uid.GetHashCode() + orders.Count;
        }
        else
        {
            UnityEngine.Random.seed = region.Uid.GetHashCode() + prevOrder.GetHashCode();
        }

        var allLearnedItems = GetLearnedItems();
        // With no learned items the index becomes -1 and this throws.
        var lastLearnedItemForRegion = allLearnedItems[allLearnedItems.Count - 1];
        var dataList = GetOrdersDataByType(lastLearnedItemForRegion);

        var orderData = dataList[UnityEngine.Random.Range(0, dataList.Count)];

        var order = new Order()
        {
            TargetStreetsAmount = GetTargetStreets(region, orderData),
            Complexity = GetComplexity(region, orderData),
            RegionUid = region.Uid,
            OrderItemType = lastLearnedItemForRegion,
            Cooldown = GetOrderCooldown(region, orderData),
        };

        order.Reward = GetReward(region, orderData, order.TargetStreetsAmount);
        // Replacement orders pay half the normal coin reward, rounded, so 8 coins become 4.
        order.Reward.Amount = Mathf.RoundToInt(order.Reward.Amount * 0.5f);

        // The uid is generated last because GenerateUid reads Complexity, TargetStreetsAmount and
        // Reward.Amount.
        order.Uid = order.GenerateUid();
        return order;
    }

    /// <summary>
    /// Scans every active order and keeps the last match, returning null if none matches. An active
    /// order with a null Uid throws on Equals.
    /// </summary>
    public virtual Order GetActiveOrderByUid(string uid)
    {
        Order result = null;
        for (int i = 0; i < ProfileService.Current.ActiveOrders.Count; i++)
        {
            var order = ProfileService.Current.ActiveOrders[i];
            if (order.Uid.Equals(uid))
            {
                result = order;
            }
        }

        return result;
    }

    /// <summary>
    /// Same flow as GenerateReplacedOrder, except the item type is drawn from the region's own list
    /// and the reward is not halved.
    /// </summary>
    public virtual Order GenerateNextOrder(Region region, Order prevOrder = null)
    {
        var profile = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile;
        var orders = IWService<OrderService, OrderManager>.Instance.Manager.GetOrdersForRegion(region);
        
        if (prevOrder == null)
        {
            UnityEngine.Random.seed = region.Uid.GetHashCode() + orders.Count;
        }
        else
        {
            UnityEngine.Random.seed = region.Uid.GetHashCode() + prevOrder.GetHashCode();
        }
        
        var orderItemTypeRandom = GetOrderItemType(region);
        var dataList = GetOrdersDataByType(orderItemTypeRandom);
        
        var orderData = dataList[UnityEngine.Random.Range(0, dataList.Count)];

        var order = new Order()
        {
            TargetStreetsAmount = GetTargetStreets(region, orderData),
            Complexity = GetComplexity(region, orderData),
            RegionUid = region.Uid,
            OrderItemType = orderItemTypeRandom,
            Cooldown = GetOrderCooldown(region, orderData),
        };

        order.Reward = GetReward(region, orderData, order.TargetStreetsAmount);

        order.Uid = order.GenerateUid();
        return order;
    }

    /// <summary>
    /// Swaps by reference in place, keeping the slot's position in the list; does nothing if
    /// oldOrder is not in the list.
    /// </summary>
    public virtual void ReplaceOrder(Order oldOrder, Order newOrder)
    {
        Debug.Log("replace order: " + oldOrder.Uid + " : " + newOrder.Uid);
        
        for (int i = 0; i < IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.ActiveOrders.Count; i++)
        {
            var order = IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.ActiveOrders[i];
            if (order == oldOrder)
            {
                IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.ActiveOrders[i] = newOrder;
                return;
            }
        }
    }

    public virtual int GetOrderCooldown(Region region, OrderData orderData)
    {
        var cooldown = orderData.Cooldown;
        return cooldown;
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so Streets {4, 7} gives 4 to 6. While the
    /// "orders.completed" stat is below 3, the amount is replaced by 6 or 7, though the first draw
    /// still advances the random state.
    /// </summary>
    public virtual int GetTargetStreets(Region region, OrderData orderData)
    {
        var amount = UnityEngine.Random.Range(orderData.Streets[0], orderData.Streets[1]);

        if (ProfileService.Current.Statistic.GetStat ("orders.completed") < 3)
        {
            amount = UnityEngine.Random.Range (6, 8);
        }
        
        return amount;
    }

    /// <summary>
    /// Base coins come from the street curve, then are scaled by region level and truncated. For
    /// example, 3 streets give 6 coins, and at level 3 that becomes (int)(6 * 1.4) = 8.
    /// </summary>
    public virtual Reward GetReward(Region region, OrderData orderData, int targetStreet)
    {
        var reward = new Reward()
        {
            RewardType = RewardType.Coins,
            Amount = CalculateCoinsForStreet(region, targetStreet),
        };

        if (coinsMulCoef.ContainsKey(region.RegionLevel))
        {
            reward.Amount = (int) (reward.Amount * coinsMulCoef[region.RegionLevel]);
        }

        return reward;
    }

    /// <summary>
    /// Recursive: value(1) = 2.25 and value(n) = value(n-1) * 1.012 / 0.99 + 2.25, so value(2) =
    /// 4.55 and value(3) is about 6.90. Zero or negative street counts also return 2.25, and the
    /// recursion depth equals targetStreet.
    /// </summary>
    protected virtual float GetCoinsCoefForStreet(Region region, int targetStreet)
    {
        if (targetStreet <= 1)
        {
            return RewardForEachStreet;
        }
        
        var result = GetCoinsCoefForStreet(region, targetStreet - 1) * CoinsRewardCoef1 / CoinsRewardCoef2 + RewardForEachStreet;
        return result;
    }

    protected virtual int CalculateCoinsForStreet(Region region, int targetStreet)
    {
        // Truncates toward zero, so 4.55 becomes 4.
        var result = (int) GetCoinsCoefForStreet(region, targetStreet);
        return result;
    }

    /// <summary>
    /// Without a table entry for the level, the result is uniform over 1 to MaxOrderComplexity.
    /// With an entry, it covers the inclusive table range because of the + 1, so level 5 gives 3 to
    /// 5.
    /// </summary>
    public virtual int GetComplexity(Region region, OrderData orderData)
    {
        var resultComplexity = UnityEngine.Random.Range(0, IWService<ConfigService, RRConfig>.Instance.Manager.MaxOrderComplexity) + 1;

        if (complexityRangeFrom.ContainsKey(region.RegionLevel) && complexityRangeTo.ContainsKey(region.RegionLevel))
        {
            resultComplexity =
                UnityEngine.Random.Range(complexityRangeFrom[region.RegionLevel], complexityRangeTo[region.RegionLevel] + 1);
        }

        return resultComplexity;
    }

    /// <summary>
    /// Picks a random type from the region's list; an empty list throws. A level-2 region is forced
    /// to Pizza until its "orders.completed.for.&lt;region uid&gt;" stat reaches 2.
    /// </summary>
    public virtual OrderItemType GetOrderItemType(Region region)
    {
        var resultItemType = region.OrderItemTypes[UnityEngine.Random.Range(0, region.OrderItemTypes.Count)];

        var ordersDoneForThisRegion = ProfileService.Current.Statistic.GetStat(String.Format("{0}.{1}",
            "orders.completed.for", region.Uid));
        
        if (region.RegionLevel == 2 && ordersDoneForThisRegion < 2)
        {
            resultItemType = OrderItemType.Pizza;
        }

        return resultItemType;
    }

    public virtual List<Order> GetOrdersForRegion(Region region)
    {
        // Matches on RegionUid string equality and returns a new list, so changing that list does
        // not change ActiveOrders.
        return IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.ActiveOrders.Where(x => x.RegionUid == region.Uid).ToList();
    }

    /// <summary>
    /// Fixed tutorial order; OrderItemType is left at its default enum value.
    /// </summary>
    public virtual Order GetStartOrder()
    {
        Debug.Log("get start order");
        var order = new Order()
        {
            Uid = "tutorial.order.1",
            Cooldown = 0,
            RegionUid = "storageitem/region/1",
            Complexity = 1,
            TargetStreetsAmount = 6,
            Reward  = new Reward()
            {
                RewardType = RewardType.Coins,
                Amount = 20,
            }
        };
        
        return order;
    }

    /// <summary>
    /// Returns order.Reward.Amount; Order.GetTargetTips takes 20% of this value.
    /// </summary>
    public virtual int GetResultRewardAmount(Order order)
    {
        var unit = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitsItemByType(IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.SelectedUnit);
            
        if (IsCanDeliver(order.OrderItemType))
        {
            return order.Reward.Amount;
        }
        else
        {
            return order.Reward.Amount;
        }
    }

    public virtual void ApplyOrderResult(Order order)
    {
    }

    /// <summary>
    /// Experience is streets * 1.7 + complexity * 60, scaled by the region-level multiplier and
    /// truncated, then multiplied by the ability multiplier and truncated again. For example, 6
    /// streets at complexity 1 give 70.2, level 2 makes that 84.24, and it becomes 84 before the
    /// ability multiplier.
    /// </summary>
    public virtual int GetTargetExpForOrder(Order order)
    {
        var coefForStreet = 1.7f;
        var coefForComplexity = 60f;

        var exp = order.TargetStreetsAmount * coefForStreet + order.Complexity * coefForComplexity;

        var region = IWService<RegionService, RegionManager>.Instance.Manager.GetStorageItem(order.RegionUid);
        if (coinsMulCoef.ContainsKey(region.RegionLevel))
        {
            exp *= coinsMulCoef[region.RegionLevel];
        }
        
        var expTotal = ((int) exp) * IWService<AbilityService, AbilityManager>.Instance.Manager.GetCurrentExpMultiplier();

        return (int) expTotal;
    }

    /// <summary>
    /// The fixed order matters: GetLearnedItems preserves it and GenerateReplacedOrder takes its
    /// last learned entry.
    /// </summary>
    public virtual List<OrderItemType> GetAllOrderItems()
    {
        var list = new List<OrderItemType>()
        {
            OrderItemType.Pizza,
            OrderItemType.Salad,
            OrderItemType.Sushi,
            OrderItemType.Kebab,
            OrderItemType.Icecream,
            OrderItemType.Noodles,
        };

        return list;
    }

    /// <summary>
    /// True when the unit holding this item skill is in the player's team; the lookup result goes
    /// straight to IsInTeam.
    /// </summary>
    public virtual bool IsCanDeliver(OrderItemType itemType)
    {
        var unit = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitWithItemSkill(itemType);
        return IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.IsInTeam(unit);
    }

    /// <summary>
    /// Builds an inline rich-text sprite tag, so Kebab gives &lt;sprite=4&gt;; unmapped types fall
    /// back to &lt;sprite=1&gt;.
    /// </summary>
    public virtual string GetInlineTextIcon(OrderItemType orderItemType)
    {
        Dictionary<OrderItemType, int> itemTypeToSpriteNumber = new Dictionary<OrderItemType, int>()
        {
            {OrderItemType.Pizza, 0},
            {OrderItemType.Sushi, 1},
            {OrderItemType.Noodles, 2},
            {OrderItemType.Salad, 3},
            {OrderItemType.Kebab, 4},
            {OrderItemType.Icecream, 5},
        };

        var numberForSprite = 1;
        var resultText = string.Format("<sprite={0}>", numberForSprite);
        
        if (itemTypeToSpriteNumber.ContainsKey(orderItemType))
        {
            resultText = string.Format("<sprite={0}>", itemTypeToSpriteNumber[orderItemType]);
        }
        
        return resultText;
    }
}
