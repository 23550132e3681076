/*
 * Loads icon sprites by id. It finds the icon entry in its storage, then loads the sprite from
 * Resources at the entry's path.
 */
using UnityEngine;

public class IconManager : DataStorageManager<IconMapInfo>
{
    public virtual Sprite GetSpriteById(string id)
    {
        var iconInfo = GetStorageItem(id);
        if (iconInfo == null)
        {
            Debug.Log("[IconManager] no icon for id: " + id);
            // A missing id logs a message and returns null; a missing sprite at a known path also
            // yields null.
            return null;
        }
        return Resources.Load(iconInfo.SpritePath, typeof(Sprite)) as Sprite;
    }

    public virtual Sprite GetOrderItemIcon(OrderItemType orderItemType)
    {
        // For Sushi the id is "icon.order/item/Sushi".
        return GetSpriteById("icon.order/item/" + orderItemType);
    }
}
