// Stand-in for UnityEngine.UI (Unity UI): graphics, images, texts, buttons, toggles, layout and
// scroll components that hold what the game sets; nothing is drawn or laid out.
using System;

namespace UnityEngine.UI
{
    #region Graphics

    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1f;

        // Sprites have no size here: the image keeps its size.
        public void SetNativeSize()
        {
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; }
    }

    #endregion

    #region Selectables

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    #endregion

    #region Layout and scrolling

    public class LayoutElement : MonoBehaviour
    {
        public float preferredWidth { get; set; } = -1f;

        public float preferredHeight { get; set; } = -1f;
    }

    public abstract class LayoutGroup : MonoBehaviour
    {
        private RectOffset paddingValue = new RectOffset();

        // Never null.
        public RectOffset padding
        {
            get
            {
                if (paddingValue == null)
                {
                    paddingValue = new RectOffset();
                }
                return paddingValue;
            }
            set { paddingValue = value ?? new RectOffset(); }
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
    }

    // Serializable, so that a clone of a layout group gets its own padding.
    [Serializable]
    public class RectOffset
    {
        public int left { get; set; }

        public int right { get; set; }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }

        public Vector2 velocity { get; set; }
    }

    #endregion
}
