/*
 * Component holding a serialized offset and scale for a mask fade. Both can be edited in the
 * Inspector and read or set from code through matching properties.
 */
using UnityEngine;

public class IWMaskFade : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private Vector2 offset;

    [SerializeField]
    private float scale;

    #endregion

    #region Properties

    public Vector2 Offset
    {
        get
        {
            return offset;
        }
        set
        {
            offset = value;
        }
    }

    public float Scale
    {
        get
        {
            return scale;
        }
        set
        {
            scale = value;
        }
    }

    #endregion
}
