/// <summary>
/// Storage entry pairing an icon's uid with its sprite path; IconManager finds entries by uid and
/// loads the sprite from that path.
/// </summary>
public class IconMapInfo : IStorageItem
{
    private string uid;

    private string spritePath;

    public string Uid
    {
        get
        {
            return uid;
        }

        set
        {
            uid = value;
        }
    }

    // Resources path of the icon's sprite.
    public string SpritePath
    {
        get
        {
            return spritePath;
        }

        set
        {
            spritePath = value;
        }
    }
}
