/*
 * Drives one region on the map. If the region is unlocked, Init places pooled stage markers for
 * the region's active orders and spawns a rival marker; if it is locked, Init shows cloud cover
 * and the selection sprite instead. Free marker positions are kept in orderMarkerAnchors and
 * occupied ones in stageMarkersAnchors: each placement moves an anchor from the first into the
 * second, and each replacement or ClearMarkers hands it back. Each anchor pick reseeds
 * UnityEngine.Random from an order's hash. Unlock generates the region's orders, then on a
 * timeline fades the clouds, launches fireworks and places markers.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class RegionController : IWBaseMonoBehaviour
{
    [SerializeField]
    private string targetRegionUid;
    [SerializeField]
    private List<ParticleSystem> cloudsParticles;
    [SerializeField]
    private SpriteRenderer regionSelection;
    [SerializeField]
    private Gradient regionSelectionGradient;

    /// <summary>
    /// Free anchor points for order markers. An anchor is removed when a marker takes it and added
    /// back when that marker moves or is cleared, so its count is the number of markers that can
    /// still be placed.
    /// </summary>
    [SerializeField]
    private List<Transform> orderMarkerAnchors;
    [SerializeField]
    private StageMarker stageMarkerPrefab;
    [SerializeField]
    private RivalMarker rivalMarkerPrefab;
    [SerializeField]
    private Transform rivalAnchor;
    [SerializeField]
    private Transform viewAnchor;
    [SerializeField]
    private Transform fireworkPrefab;
    private Region currentRegion;
    private List<StageMarker> stageMarkers = new List<StageMarker>();
    private List<RivalMarker> rivalMarkers = new List<RivalMarker>();
    /// <summary>
    /// Maps each placed stage marker to the anchor it occupies; the code keeps every anchor in
    /// either this map or the free list.
    /// </summary>
    private Dictionary<StageMarker, Transform> stageMarkersAnchors = new Dictionary<StageMarker, Transform>();

    /// <summary>
    /// Called with this controller when a map click lands inside the region's collider; null means
    /// nobody is listening.
    /// </summary>
    public System.Action<RegionController> OnClickEvent
    {
        get;
        set;
    }

    public List<StageMarker> StageMarkers
    {
        get
        {
            return stageMarkers;
        }

        set
        {
            stageMarkers = value;
        }
    }

    public List<RivalMarker> RivalMarkers
    {
        get
        {
            return rivalMarkers;
        }

        set
        {
            rivalMarkers = value;
        }
    }

    public Transform RivalAnchor
    {
        get
        {
            return rivalAnchor;
        }

        set
        {
            rivalAnchor = value;
        }
    }

    public Dictionary<StageMarker, Transform> StageMarkersAnchors
    {
        get
        {
            return stageMarkersAnchors;
        }

        set
        {
            stageMarkersAnchors = value;
        }
    }

    public string TargetRegionUid
    {
        get
        {
            return targetRegionUid;
        }

        set
        {
            targetRegionUid = value;
        }
    }

    public Transform ViewAnchor
    {
        get
        {
            return viewAnchor;
        }

        set
        {
            viewAnchor = value;
        }
    }

    public Region CurrentRegion
    {
        get
        {
            return currentRegion;
        }

        set
        {
            currentRegion = value;
        }
    }

    /// <summary>
    /// Swaps the marker's order for one from GenerateReplacedOrder, registers the swap with the
    /// order manager, and moves the marker to a new free anchor. The old anchor is returned to the
    /// free list only after the pick, so the marker always lands somewhere else. Example: with free
    /// anchors [A, B, C] and the marker on D, picking index 1 gives B, the free list becomes [A, C,
    /// D] and the marker maps to B. Unlike Init, this does not call RestoreOrder on the new order.
    /// </summary>
    public virtual void ReplaceOrder(StageMarker stageMarker)
    {
        Order replacedOrder = IWService<OrderService, OrderManager>.Instance.Manager.GenerateReplacedOrder(CurrentRegion, stageMarker.CurrentOrder);
        IWService<OrderService, OrderManager>.Instance.Manager.ReplaceOrder(stageMarker.CurrentOrder, replacedOrder);
        stageMarker.GenerateOrder(replacedOrder);
        // Seeding from the new order's Uid hash ties the anchor choice to that order rather than
        // to earlier Random calls. The integer Random.Range excludes its upper bound, so the index
        // stays in range as long as at least one anchor is free.
        Random.seed = replacedOrder.Uid.GetHashCode();
        Transform anchor = orderMarkerAnchors[Random.Range(0, orderMarkerAnchors.Count)];
        stageMarker.CachedTransform.position = anchor.position;
        orderMarkerAnchors.Remove(anchor);

        orderMarkerAnchors.Add(stageMarkersAnchors[stageMarker]);
        stageMarkersAnchors[stageMarker] = anchor;
    }

    /// <summary>
    /// Binds the controller to a region and builds its view. Unlocked: clouds and the selection
    /// sprite are hidden, and a pooled marker is placed for each active order of the region's level
    /// without the pop-in animation. Orders already canceled or delivered are then replaced by the
    /// next order and moved to a new anchor, and rivals are generated. Locked: clouds and the
    /// selection sprite are shown and no markers are made.
    /// </summary>
    public virtual void Init(Region region)
    {
        currentRegion = region;
        if (IWService<RegionService, RegionManager>.Instance.Manager.IsRegionUnlocked(CurrentRegion))
        {
            foreach (ParticleSystem particleSystem in cloudsParticles)
            {
                particleSystem.gameObject.SetActive(false);
            }
            regionSelection.gameObject.SetActive(false);

            List<Order> orders = IWService<OrderService, OrderManager>.Instance.Manager.GetOrdersForRegion(CurrentRegion);
            Random.seed = CurrentRegion.GetHashCode();
            for (int i = 0; i < orders.Count; i++)
            {
                Order order = orders[i];
                StageMarker stageMarker = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<StageMarker>(stageMarkerPrefab, true);
                // Each order's anchor is picked with Random seeded by that order's Uid hash,
                // replacing the region seed set above.
                Random.seed = order.Uid.GetHashCode();
                Transform anchor = orderMarkerAnchors[Random.Range(0, orderMarkerAnchors.Count)];
                stageMarker.CachedTransform.position = anchor.position;
                // Removing the anchor keeps a later order from being placed on the same spot.
                orderMarkerAnchors.Remove(anchor);

                stageMarkers.Add(stageMarker);
                stageMarkersAnchors.Add(stageMarker, anchor);
                stageMarker.InitOrder(order);
            }

            // Second pass: canceled and delivered orders take identical steps. Each swaps in the
            // next order, moves to a fresh anchor, and calls RestoreOrder on the new order.
            foreach (StageMarker stageMarker in stageMarkers)
            {
                if (stageMarker.CurrentOrder.IsCanceled)
                {
                    Order nextOrder = IWService<OrderService, OrderManager>.Instance.Manager.GenerateNextOrder(CurrentRegion, stageMarker.CurrentOrder);
                    IWService<OrderService, OrderManager>.Instance.Manager.ReplaceOrder(stageMarker.CurrentOrder, nextOrder);
                    stageMarker.GenerateOrder(nextOrder);
                    Random.seed = nextOrder.Uid.GetHashCode();
                    Transform anchor = orderMarkerAnchors[Random.Range(0, orderMarkerAnchors.Count)];
                    stageMarker.CachedTransform.position = anchor.position;
                    orderMarkerAnchors.Remove(anchor);

                    orderMarkerAnchors.Add(stageMarkersAnchors[stageMarker]);
                    stageMarkersAnchors[stageMarker] = anchor;

                    nextOrder.RestoreOrder();
                }
                else if (stageMarker.CurrentOrder.IsDelivered)
                {
                    Order nextOrder = IWService<OrderService, OrderManager>.Instance.Manager.GenerateNextOrder(CurrentRegion, stageMarker.CurrentOrder);
                    IWService<OrderService, OrderManager>.Instance.Manager.ReplaceOrder(stageMarker.CurrentOrder, nextOrder);
                    stageMarker.GenerateOrder(nextOrder);
                    Random.seed = nextOrder.Uid.GetHashCode();
                    Transform anchor = orderMarkerAnchors[Random.Range(0, orderMarkerAnchors.Count)];
                    stageMarker.CachedTransform.position = anchor.position;
                    orderMarkerAnchors.Remove(anchor);

                    orderMarkerAnchors.Add(stageMarkersAnchors[stageMarker]);
                    stageMarkersAnchors[stageMarker] = anchor;

                    nextOrder.RestoreOrder();
                }
            }

            GenerateRivals();
        }
        else
        {
            foreach (ParticleSystem particleSystem in cloudsParticles)
            {
                particleSystem.gameObject.SetActive(true);
            }
            regionSelection.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Listens to map clicks only while enabled; OnDisable removes the same handler with the same
    /// priority.
    /// </summary>
    protected virtual void OnEnable()
    {
        EventDispatcher.Instance.AddListener<MapClickEvent>(OnMapClickEventHandler, ListnerPriority.Normal);
    }

    protected virtual void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<MapClickEvent>(OnMapClickEventHandler, ListnerPriority.Normal);
    }

    /// <summary>
    /// Returns any existing rival markers to the pool first, so at most one rival marker exists
    /// afterwards. A new one is made only when the next rival's SpawnAtRegion equals this region's
    /// level and the region is unlocked; for example, a rival with SpawnAtRegion 3 appears only on
    /// an unlocked level-3 region.
    /// </summary>
    protected virtual void GenerateRivals()
    {
        Rival rival = IWService<RivalsService, RivalsManager>.Instance.Manager.GetNextRival();
        for(int i = 0; i < rivalMarkers.Count; i++)
        {
            IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(rivalMarkers[i].CachedTransform);
        }
        rivalMarkers.Clear();

        if (rival != null && rival.SpawnAtRegion == CurrentRegion.RegionLevel && IWService<RegionService, RegionManager>.Instance.Manager.IsRegionUnlocked(CurrentRegion))
        {
            RivalMarker rivalMarker = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<RivalMarker>(rivalMarkerPrefab, true);
            rivalMarker.CachedTransform.position = rivalAnchor.position;
            rivalMarkers.Add(rivalMarker);
            rivalMarker.Init(rival);
        }
    }

    /// <summary>
    /// Hit-tests the click against this object's BoxCollider. The screen position is turned into a
    /// world point and its z is replaced by the collider's z, so only x and y decide. On a hit, the
    /// selection sprite is reset to the gradient's start colour, tweened to the end colour and back
    /// over 0.3 s each, and then OnClickEvent is called.
    /// </summary>
    protected virtual void OnMapClickEventHandler(MapClickEvent mapClickEvent)
    {
        BoxCollider collider = GetComponent<BoxCollider>();
        Vector3 pos = Camera.main.ScreenToWorldPoint(mapClickEvent.EventData.position);
        if (collider.bounds.Contains(new Vector3(pos.x, pos.y, collider.transform.position.z)))
        {
            regionSelection.color = regionSelectionGradient.Evaluate(0f);
            Sequence sequence = DOTween.Sequence();
            sequence.Append(regionSelection.DOColor(regionSelectionGradient.Evaluate(1f), 0.3f));
            sequence.Append(regionSelection.DOColor(regionSelectionGradient.Evaluate(0f), 0.3f));
            if (OnClickEvent != null)
            {
                OnClickEvent(this);
            }
        }
    }

    /// <summary>
    /// Adds OrdersCapacity new orders for this region to the profile's active orders, each
    /// generated with no previous order; a capacity of 3 adds three. If the region then reports as
    /// unlocked, a timeline fades clouds at 0 s, starts fireworks at 0.2 s and places markers at 2
    /// s. It also plays the unlock sound, completes the unlock tutorial when this is region level
    /// 2, and logs two analytics events carrying the level, such as Area:2:Purchased.
    /// </summary>
    public void Unlock()
    {
        for (int i = 0; i < CurrentRegion.OrdersCapacity; i++)
        {
            IWService<ProfileService, IProfileManager>.Instance.Manager.Profile.ActiveOrders.Add(IWService<OrderService, OrderManager>.Instance.Manager.GenerateNextOrder(CurrentRegion, null));
        }

        if (IWService<RegionService, RegionManager>.Instance.Manager.IsRegionUnlocked(CurrentRegion))
        {
            Sequence sequence = DOTween.Sequence();
            sequence.InsertCallback(0f, () =>
            {
                FadeCloudsAnimation();
            });

            sequence.InsertCallback(0.2f, () =>
            {
                LaunchFireworks();
            });

            sequence.InsertCallback(2f, () =>
            {
                GenerateOrdersForRegion();
            });
            IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("sound.region.unlocked", false, 0f, 0f);

            if (CurrentRegion.RegionLevel == 2 && !IWService<TutorialService, TutorialManager>.Instance.Manager.IsTutorialComplete("HowToUnlockRegion"))
            {
                IWService<TutorialService, TutorialManager>.Instance.Manager.CompleteTutorial("HowToUnlockRegion");
            }

            IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent(string.Format("Area:{0}:Clown:Available", CurrentRegion.RegionLevel));
            IWService<NSGameAnalyticsService, NSGameAnalyticsManager>.Instance.Manager.LogDisignEvent(string.Format("Area:{0}:Purchased", CurrentRegion.RegionLevel));
        }
    }

    /// <summary>
    /// Places a marker for each active order of the region's level, this time with GenerateOrder's
    /// pop-in animation, then replaces delivered orders the way Init does; canceled orders are not
    /// checked here. Anchor picks are seeded from the order object's hash rather than its Uid hash.
    /// </summary>
    protected virtual void GenerateOrdersForRegion()
    {
        List<Order> ordersForRegion = IWService<OrderService, OrderManager>.Instance.Manager.GetOrdersForRegion(CurrentRegion);
        Random.seed = CurrentRegion.GetHashCode();
        for (int i = 0; i < ordersForRegion.Count; i++)
        {
            Order order = ordersForRegion[i];
            StageMarker stageMarker = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<StageMarker>(stageMarkerPrefab, true);
            Random.seed = order.GetHashCode();
            Transform anchor = orderMarkerAnchors[Random.Range(0, orderMarkerAnchors.Count)];
            stageMarker.CachedTransform.position = anchor.position;
            orderMarkerAnchors.Remove(anchor);
            stageMarkers.Add(stageMarker);
            stageMarkersAnchors.Add(stageMarker, anchor);
            stageMarker.GenerateOrder(order);
        }
        foreach (StageMarker stageMarker in stageMarkers)
        {
            if (stageMarker.CurrentOrder.IsDelivered)
            {
                Order nextOrder = IWService<OrderService, OrderManager>.Instance.Manager.GenerateNextOrder(CurrentRegion, stageMarker.CurrentOrder);
                IWService<OrderService, OrderManager>.Instance.Manager.ReplaceOrder(stageMarker.CurrentOrder, nextOrder);
                stageMarker.GenerateOrder(nextOrder);
                Random.seed = nextOrder.GetHashCode();
                Transform anchor = orderMarkerAnchors[Random.Range(0, orderMarkerAnchors.Count)];
                stageMarker.CachedTransform.position = anchor.position;
                orderMarkerAnchors.Remove(anchor);
                orderMarkerAnchors.Add(stageMarkersAnchors[stageMarker]);
                stageMarkersAnchors[stageMarker] = anchor;
                nextOrder.RestoreOrder();
            }
        }

        GenerateRivals();
    }

    /// <summary>
    /// Schedules one pooled firework at each anchor that is still free, one after another, each
    /// after its own 0.1–0.4 s wait. With three free anchors, the last firework appears between 0.3
    /// and 1.2 s after the start.
    /// </summary>
    protected virtual void LaunchFireworks()
    {
        Sequence sequence = DOTween.Sequence();
        foreach (Transform orderSpawn in orderMarkerAnchors)
        {
            // Copied into a local on each iteration so every callback keeps its own anchor
            // position.
            Vector3 fireworkPosition = orderSpawn.position;
            sequence.AppendInterval(Random.Range(0.1f, 0.4f));
            sequence.AppendCallback(()=> {
                Transform firework = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform>(fireworkPrefab, true);
                firework.position = fireworkPosition;
            });
        }
    }

    /// <summary>
    /// Stops emission on each cloud system and its children, then reads the live particles. Each
    /// one gets a random sideways speed between -4 and 4 and a lifetime of 1. Only the first
    /// particlesCount entries are written back, so empty slots stay out.
    /// </summary>
    protected virtual void FadeCloudsAnimation()
    {        
        foreach (ParticleSystem particleSystem in cloudsParticles)
        {
            particleSystem.loop = false;
            particleSystem.Stop(true);

            // Buffer sized to maxParticles so GetParticles can return every live particle.
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.maxParticles];
            int particlesCount = particleSystem.GetParticles(particles);

            for (int i = 0; i < particlesCount; i++)
            {
                particles[i].velocity += new Vector3(Random.Range(-4f, 4f), 0f, 0f);
                particles[i].lifetime = 1f;
            }

            particleSystem.SetParticles(particles, particlesCount);
        }

        regionSelection.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hands each stage marker's anchor back to the free list before returning the marker to the
    /// pool. It then empties both marker collections and returns the rival markers, leaving the
    /// anchors that markers held free again.
    /// </summary>
    public virtual void ClearMarkers()
    {
        for (int i = 0; i < stageMarkers.Count; i++)
        {
            Transform anchor = stageMarkersAnchors[stageMarkers[i]];
            orderMarkerAnchors.Add(anchor);
            IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(stageMarkers[i].CachedTransform);
        }
        stageMarkers.Clear();
        stageMarkersAnchors.Clear();

        for(int i = 0; i < rivalMarkers.Count; i++)
        {
            IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(rivalMarkers[i].CachedTransform);
        }
        rivalMarkers.Clear();
    }

    /// <summary>
    /// Refreshing a region only regenerates its rival marker; stage markers are left as they are.
    /// </summary>
    public virtual void UpdateRegion()
    {
        CheckRivals();
    }

    protected virtual void CheckRivals()
    {
        GenerateRivals();
    }
}
