/*
 * Turns pointer input on the game field into touch-down and touch-up events. It follows only the
 * first pointer, so extra touches raise nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameFieldManipulator : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
{
    /// <summary>
    /// Id of the pointer that raised the last touch-down, reset to -1 when that pointer lifts.
    /// </summary>
    int firstPointerId = -1;
    
    #region Pointer/Mouse events
    public void OnPointerDown (PointerEventData eventData)
    {
        if (firstPointerId == -1)
        {
            firstPointerId = eventData.pointerId;
            EventDispatcher.Instance.Raise(new TouchDownGameFieldEvent());
        }
    }

    public void OnPointerUp (PointerEventData eventData)
    {
        if (firstPointerId == eventData.pointerId)
        {
            firstPointerId = -1;
            EventDispatcher.Instance.Raise(new TouchUpGameFieldEvent());
        }
    }
    #endregion
    
    /// <summary>
    /// Deactivating the object also stops it from receiving pointer events.
    /// </summary>
    public void ChangeState(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }
}
