/*
 * Singleton component that controls the game map. It holds serialized references to the map
 * cameras, camera scroller, region controllers and gift staff objects, and passes camera calls
 * straight to MapCameraScroller. InitMap initializes each region from RegionService, spawns pooled
 * gift boxes for ready gifts through CheckGifts, and shows only the staff objects whose names
 * match claimed gifts. generatedBoxes is the state CheckGifts, RemoveGift and ClearGifts share: it
 * tracks at most one spawned box per gift. The remaining lookups scan the region controllers for
 * order markers, rival markers and the highest unlocked region.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Game map controller
/// </summary>
public class MapController : IWSingletonMonoBehaviour<MapController>
{
    [SerializeField]
    MapCameraScroller mapCameraScroller;

    [SerializeField]
    Camera mapCamera;
    [SerializeField]
    Camera mapTopCamera;


    [SerializeField]
    List<RegionController> regionControllers=new List<RegionController>();
    [SerializeField]
    List<GiftStaffController>mapStaff=new List<GiftStaffController>();

    /// <summary>
    /// One entry per gift whose box is on the map; the ContainsKey check in CheckGifts prevents a
    /// second box for the same gift. CheckGifts and RemoveGift only drop entries, while ClearGifts
    /// also returns the boxes to the pool.
    /// </summary>
    Dictionary<Gift,GiftBoxViewController> generatedBoxes=new Dictionary<Gift, GiftBoxViewController> ();


    public List<GiftStaffController> MapStaff {
        get {
            return mapStaff;
        }
        set {
            mapStaff = value;
        }
    }

    public Dictionary<Gift,GiftBoxViewController> GeneratedBoxes {
        get {
            return generatedBoxes;
        }
        set {
            generatedBoxes = value;
        }
    }

    #region Map Cameras

    public Camera MapTopCamera {
        get {
            return mapTopCamera;
        }
        set {
            mapTopCamera = value;
        }
    }


    #endregion

    #region Regions

    public List<RegionController> RegionControllers {
        get {
            return regionControllers;
        }
        set {
            regionControllers = value;
        }
    }

    #endregion

    #region Map Camera


    public Camera MapCamera {
        get {
            return mapCamera;
        }
        set {
            mapCamera = value;
        }
    }

    public MapCameraScroller MapCameraScroller {
        get {
            return mapCameraScroller;
        }
        set {
            mapCameraScroller = value;
        }
    }

    #endregion

    #region Map Camera Delegates

    /// <summary>
    /// These camera methods only forward to mapCameraScroller, so that serialized reference must be
    /// assigned before any of them is called.
    /// </summary>
    public void ZoomIn (Vector3 targetPos,float scale,float duration,Ease easeType=Ease.Linear)
    {
        mapCameraScroller.ZoomIn (targetPos,scale,duration,easeType);
    }

    public void ZoomDefault (float duration)
    {
        mapCameraScroller.ZoomDefault (duration);
    }

    public void Follow (Vector3 targetPos)
    {
        mapCameraScroller.Follow (targetPos);
    }

    public virtual void ChangeMapManipulatorState(bool state)
    {
        mapCameraScroller.ChangeMapManipulatorState (state);
    }

    #endregion

    #region Regions View

    public virtual void UpdateRegions ()
    {
        foreach (var current in regionControllers) {
            current.UpdateRegion ();
        }
    }

    #endregion

    #region Gifts

    /// <summary>
    /// Spawns a box for each ready gift that belongs to the rival of a region where that rival has
    /// been kicked and that has no box yet. The box comes from the pool key "gift.box" and is
    /// placed at the region's RivalAnchor; silence is passed on to Spawn, and InitMap uses true.
    /// Then it drops the entries whose gift has been claimed. A region with no rival, or a rival
    /// not yet kicked, is skipped.
    /// </summary>
    public virtual void CheckGifts(bool silence=false) {
        var giftsReady=IWService<GiftsService,GiftsManager>.Instance.Manager.GetReadyGifts ();
        foreach (var current in regionControllers) {
            var rival=IWService<RivalsService,RivalsManager>.Instance.Manager.GetRivalForRegion(current.CurrentRegion);
            if (rival!=null&&IWService<RivalsService,RivalsManager>.Instance.Manager.IsRivalKicked(rival)) {
                var gift=IWService<GiftsService,GiftsManager>.Instance.Manager.GetGiftForRival(rival);
                // Scans the ready list for the rival's gift, so a gift that is not ready produces
                // no box even when its rival is kicked.
                for (int u = 0; u < giftsReady.Count; u++) {
                    var current_gift=giftsReady[u];
                    if (current_gift==gift&&!generatedBoxes.ContainsKey(current_gift)) {
                        var giftBox=IWService<NSPoolService,INSPoolManager>.Instance.Manager.Create<GiftBoxViewController>("gift.box", true);
                        giftBox.Spawn(current_gift,current.RivalAnchor.position,silence);
                        generatedBoxes.Add(current_gift,giftBox);
                    }
                }
            }
        }
        var giftsClaimed=IWService<GiftsService,GiftsManager>.Instance.Manager.GetClaimedGifts ();
        // Keys are collected first and removed after the loop, because removing from a Dictionary
        // while enumerating it with foreach throws InvalidOperationException.
        var toRemove = new List<Gift> ();
        foreach (KeyValuePair<Gift,GiftBoxViewController> current in generatedBoxes) {
            if (giftsClaimed.Contains(current.Key)) {
                toRemove.Add(current.Key);
            }
        }
        for (int i = 0; i < toRemove.Count; i++) {
            generatedBoxes.Remove(toRemove[i]);
        }
    }

    /// <summary>
    /// Removes only the tracking entry; the box object itself is not returned to the pool here.
    /// </summary>
    public virtual void RemoveGift(Gift gift)
    {
        generatedBoxes.Remove (gift);
    }

    /// <summary>
    /// Returns every tracked box to the pool before clearing, so after this call the map has no
    /// boxes from this controller and the next CheckGifts can spawn them again.
    /// </summary>
    public virtual void ClearGifts()
    {
        foreach (KeyValuePair<Gift,GiftBoxViewController> current in generatedBoxes) {
            IWService<NSPoolService,INSPoolManager>.Instance.Manager.Return(current.Value);
        }
        generatedBoxes.Clear ();
    }

    #endregion

    #region Map Init

    /// <summary>
    /// Order matters: regions get their storage items before CheckGifts reads each controller's
    /// CurrentRegion. All staff objects are hidden before the claimed ones are shown again. Each
    /// claimed gift's ResourceUid must match the GameObject name of an entry in mapStaff, because
    /// GetMapStaffByUid returns null otherwise and SetActive would then throw a
    /// NullReferenceException.
    /// </summary>
    public virtual void InitMap()
    {
        foreach (RegionController current in regionControllers) {
            current.Init(IWService<RegionService,RegionManager>.Instance.Manager.GetStorageItem(current.TargetRegionUid));
        }
        CheckGifts(true);

        for (int i = 0; i < mapStaff.Count; i++) {
            mapStaff[i].gameObject.SetActive(false);
        }

        var activeGifts = IWService<GiftsService,GiftsManager>.Instance.Manager.GetClaimedGifts ();
        foreach (var current in activeGifts) {
            var staff = GetMapStaffByUid (current.ResourceUid);
            staff.gameObject.SetActive (true);
        }
    }

    #endregion

    #region Stuff

    /// <summary>
    /// Linear scan comparing the GameObject name with uid. It keeps scanning after a hit, so with
    /// duplicate names the last match wins, and it returns null when no staff object has that name.
    /// </summary>
    public virtual GiftStaffController GetMapStaffByUid(string uid)
    {
        GiftStaffController res = null;
        for (int i = 0; i < mapStaff.Count; i++) {
            if (mapStaff[i].gameObject.name.Equals(uid)) {
                res=mapStaff[i];
            }
        }
        return res;
    }

    #endregion

    #region Street

    /// <summary>
    /// Finds every stage marker whose CurrentOrder is this same order, flags that order as canceled
    /// and asks the owning region to replace it. The scan goes through all regions, so more than
    /// one matching marker is handled.
    /// </summary>
    public virtual void ReplaceOrderOnMap(Order order)
    {
        for (int i = 0; i < regionControllers.Count; i++) {
            RegionController regionController=regionControllers[i];
            for (int j = 0; j < regionController.StageMarkers.Count; j++) {
                StageMarker currentMarker=regionController.StageMarkers[j];
                if (order==currentMarker.CurrentOrder) {
                    currentMarker.CurrentOrder.IsCanceled=true;
                    regionController.ReplaceOrder(currentMarker);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first rival marker of the first region, in list order, that has any; null when
    /// no region has one.
    /// </summary>
    public virtual RivalMarker GetActiveRivalMarker()
    {
        for (int i = 0; i < regionControllers.Count; i++) {
            RegionController regionController=regionControllers[i];
            if (regionController.RivalMarkers.Count>0) {
                return regionController.RivalMarkers[0];
            }
        }
        return null;
    }

    #endregion

    #region Regions

    /// <summary>
    /// Picks the unlocked region with the highest RegionLevel. The strict greater-than keeps the
    /// earlier controller on ties, so levels 1, 3, 3 in list order return the first level-3 region.
    /// Returns null when no region is unlocked.
    /// </summary>
    public virtual RegionController GetLastActiveRegionController()
    {
        RegionController result = null;
        for (int i = 0; i < regionControllers.Count; i++) {
            RegionController current=regionControllers[i];
            if (IWService<RegionService,RegionManager>.Instance.Manager.IsRegionUnlocked(current.CurrentRegion)) {
                if (result==null) {
                    result=current;
                }
                if (current.CurrentRegion.RegionLevel>result.CurrentRegion.RegionLevel) {
                    result=current;
                }
            }
        }
        return result;
    }

    #endregion
}
