/*
 * Holds one bubble hint message as a string, read and written through a property that does no
 * checks, so it may be null.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Класс данных для подсказки BubbleData.
/// </summary>
public class BubbleData
{
    #region Properties

    private string message;

    public string Message
    {
        get
        {
            return this.message;
        }
        set
        {
            this.message = value;
        }
    }

    #endregion
}
