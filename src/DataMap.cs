/// <summary>
/// Constant keys naming where the player profile and the unit, mission and shop data sets are
/// stored.
/// </summary>
public class DataMap
{

    #region [ PlayerProfile ]

    public const string PlayerProfileKey = "player.profile";

    #endregion

    #region [ Units ]

    public const string UnitsStorageItemsKey = "data.units.storage.items";

    #endregion

    #region [ Missions ]

    public const string MissionsStorageItemsKey = "data.missions.storage.items";

    #endregion

    #region [ Shop ]

    public const string ShopItemsStorage       = "data.shop.storage.items";


	#endregion

}
