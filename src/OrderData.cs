/// <summary>
/// Holds one order template from storage: item type, cooldown in seconds, and coin and street
/// arrays. OrderManager filters templates by item type and draws streets from Streets[0] up to, but
/// not including, Streets[1].
/// </summary>
public class OrderData : IStorageItem
{
    private string uid;
    private OrderItemType orderItemType;
    private int cooldown;
    private int[] coins;
    private int[] streets;

    public OrderItemType OrderItemType
    {
        get { return orderItemType; }
        set { orderItemType = value; }
    }

    public int Cooldown
    {
        get { return cooldown; }
        set { cooldown = value; }
    }

    public string Uid
    {
        get { return uid; }
        set { uid = value; }
    }

    public int[] Coins
    {
        get { return coins; }
        set { coins = value; }
    }

    public int[] Streets
    {
        get { return streets; }
        set { streets = value; }
    }
}
