/*
 * Owns the current UserProfile, loading and uploading it through the IDataMapper passed to Init,
 * which must run before the other calls. When a load yields no profile, it falls back to
 * GetDefaultProfile. ReplaceProfile runs CheckMigration to bring older profile data up to
 * UserProfile.CurrentSystemVersion.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public class ProfileManager : IProfileManager
{
    private IDataMapper<UserProfile> playerProfileDataMapper;
    private UserProfile profile;

    #region public methods
    
    public virtual void Init(IDataMapper<UserProfile> playerProfileDataMapper)
    {
        this.playerProfileDataMapper = playerProfileDataMapper;
    }

    public virtual void LoadCurrentProfile(System.Action<UserProfile> onComplete)
    {
        playerProfileDataMapper.LoadData((userProfile, error) =>
        {
            // The profile is set, or defaulted, before onComplete runs, so the callback gets the
            // new Profile. The error string is not inspected.
            OnLoadProfileEventHandler(userProfile, error);

            if (onComplete != null)
            {
                onComplete(Profile);
            }
        });
    }

    public virtual void UploadCurrentProfile()
    {
        // Version is raised before sending, so the uploaded copy already carries the new number.
        Profile.Version++;

        playerProfileDataMapper.UploadData(Profile, OnUploadProfileEventHandler);
    }

    #endregion

    #region signal listeners

    private void OnUploadProfileEventHandler(string error)
	{
	}
    private void OnLoadProfileEventHandler(UserProfile userProfile, string error)
    {
        profile = userProfile;

        if (profile == null)
        {
            profile = GetDefaultProfile();
        }
    }

    #endregion

    #region private methods
    /// <summary>
    /// The starting profile has 5 medkits, one raccoon unit that is also selected, region
    /// "storageitem/region/1", zero coins and level 1. Its Uid is the device identifier, which
    /// replaces the constructor's GUID. Only the Uids of the looked-up items are used.
    /// </summary>
    public UserProfile GetDefaultProfile()
    {
        var medkitUsp = IWService<ConsumableItemsService, IConsumableItemsManager>.Instance.Manager.GetItemByType(ConsumableItemType.Medkit);
        var raccoonUsp = IWService<UnitsService, IUnitsStorageManager>.Instance.Manager.GetUnitsItemByType(UnitType.Raccoon);
        var regionUsp = IWService<RegionService, RegionManager>.Instance.Manager.GetStorageItem("storageitem/region/1");
        var medkits = new StorageItemContainer
        {
            Amount = 5,
            Uid = medkitUsp.Uid
        };

        var raccoon = new StorageItemContainer
        {
            Capacity = 1,
            Amount = 1,
            Uid = raccoonUsp.Uid
        };
        var region = new StorageItemContainer
        {
            Capacity = 1,
            Amount = 1,
            Uid = regionUsp.Uid
        };

        UserProfile newProfile = new UserProfile
        {
            Version = 0,
            SystemVersion = UserProfile.CurrentSystemVersion,
            Uid = SystemInfo.deviceUniqueIdentifier,
            SelectedUnit = UnitType.Raccoon,
            CurrentPlayerLevel = new PlayerLevel { CurrentLevel = 1 },
            CurrentCashes = new Dictionary<Currency, Cash> {
                { Currency.Coins, new Cash { Currency = Currency.Coins, Amount = 0 } },
            },
            PurchasedStorageItems = new Dictionary<string, StorageItemContainer>
            {
                { raccoon.Uid, raccoon },
                { medkits.Uid, medkits },
                { region.Uid, region }
            }
        };

        return newProfile;
    }
    #endregion

    public UserProfile Profile
    {
        get { return profile; }
        set { profile = value; }
    }


    public virtual void CheckMigration()
    {
        if (Profile.SystemVersion != UserProfile.CurrentSystemVersion)
        {
            Debug.Log("[Profile]: migrate to version: " + UserProfile.CurrentSystemVersion);

            // Only system version 5 has a migration step. Any other outdated version is logged but
            // keeps its SystemVersion.
            switch (Profile.SystemVersion)
            {
                case 5:

                    //update completed
                    int completed = 0;
                    // Keys are copied to an array so the loop can rewrite dictionary entries while
                    // iterating.
                    var keys = ProfileService.Current.MissionsProgress.Progress.Keys.ToArray();

                    foreach (var key in keys)
                    {
                        Mission mission = IWService<MissionsService, IMissionsManager>.Instance.Manager
                            .GetMissionInfo(key);

                        // Missions that the missions service cannot resolve are skipped. Each
                        // resolved, complete mission is counted and set to -1, the claimed marker.
                        if (mission != null && ProfileService.Current.MissionsProgress.IsComplete(mission))
                        {
                            completed++;
                            ProfileService.Current.MissionsProgress.Progress[mission.Uid] = -1;
                        }
                    }

                    // The count overwrites the missions.completed stat. These steps use
                    // ProfileService.Current, which is this Profile only when this manager is the
                    // service's manager.
                    ProfileService.Current.Statistic.GetStat("missions.completed");
                    ProfileService.Current.Statistic.Stats["missions.completed"] = completed;

                    ProfileService.Current.SystemVersion = UserProfile.CurrentSystemVersion;
                    break;
            }
        }
        else
        {
            
        }
    }

    public virtual void ReplaceProfile(UserProfile newProfile)
    {
        Profile = newProfile;

        CheckMigration();
    }
}
