/// <summary>
/// A rival stored by Uid, tied to a region level, with the item request the player must meet to
/// kick it away and a gift id.
/// </summary>
public class Rival : IStorageItem
{
	private string uid;
	private int spawnAtRegion;
	private string giftUid;
	private ConsumableItemRequest itemRequest;

	public Rival ()
	{
	}

	public ConsumableItemRequest ItemRequest 
	{ get { return itemRequest; } set { itemRequest = value; } }

	public string GiftUid 
	{ get { return giftUid; } set { giftUid = value; } }

	public int SpawnAtRegion 
	{ get { return spawnAtRegion; } set { spawnAtRegion = value; } }

	public string Uid 
	{ 	get { return uid; } set { uid = value; } }
}
