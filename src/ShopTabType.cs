// Shop tab buttons pass these numbers to UIShopWindowController.OnTabSelection(int).
public enum ShopTabType
{
    Items = 0,
    Upgrades = 1,
    Coins = 2
}
