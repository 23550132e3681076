// Stand-in for UnityEngine.UI (Unity UI): graphics, images, texts, buttons, toggles, layout and
// scroll components that hold what the game sets; nothing is drawn or laid out. Buttons and toggles
// take the player's clicks (IPointerClickHandler) and run their persistent calls.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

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

        // Interactable, and no CanvasGroup above it (itself included) blocks interaction.
        internal bool IsInteractable()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.gameObject.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable)
                {
                    return false;
                }
            }
            return interactable;
        }
    }

    // A click (see Player.cs) runs onClick's persistent calls.
    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    // Every change of isOn runs onValueChanged's persistent calls (the new value goes to calls without an
    // argument of their own). Turning on a toggle of a group turns the group's other toggles off, without
    // their calls (a tab's call names its tab: the game's tab handlers expect only the chosen tab's call).
    // A click flips a toggle; a toggle of a group stays on and runs its calls again.
    public class Toggle : Selectable, IPointerClickHandler
    {
        private bool isOnValue;

        public ToggleGroup group;

        public UnityEvent onValueChanged = new UnityEvent();

        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                if (isOnValue == value)
                {
                    return;
                }
                isOnValue = value;
                if (gameObject == null || gameObject.isTemplate)
                {
                    return;
                }
                if (value && group != null)
                {
                    foreach (Toggle other in FindObjectsOfType<Toggle>())
                    {
                        if (other != this && other.group == group)
                        {
                            other.isOnValue = false;
                        }
                    }
                }
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsInteractable())
            {
                return;
            }
            if (isOnValue && group != null)
            {
                onValueChanged.Invoke(true);
            }
            else
            {
                isOn = !isOnValue;
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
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
