/*
 * Shows a cash amount in a label, either at once or by counting to it over a tweened duration, and
 * keeps a static list of the panels that are enabled. Every path ends in ShowAmount, which stores
 * the value and writes the label. The count tween uses this panel as its id, so DOTween.Kill(this)
 * stops it, and it starts from the itemAmount shown at that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class UICashPanelViewController : IWBaseMonoBehaviour
{
    #region Fields
    private static readonly List<UICashPanelViewController> activeCashPanels = new List<UICashPanelViewController>();

    [SerializeField]
    private TMP_Text amountLabel;

    private int itemAmount;
    #endregion

    #region Properties
    public static List<UICashPanelViewController> ActiveCashPanels
    {
        get { return activeCashPanels; }
    }

    public int ItemAmount
    {
        get { return itemAmount; }
        set
        {
            // Setting the amount stops a running count first; otherwise the tween's next step
            // would overwrite the new value.
            DOTween.Kill(this);
            ShowAmount(value);
        }
    }
    #endregion

    #region Unity Methods
    protected virtual void OnEnable()
    {
        activeCashPanels.Add(this);
    }

    protected virtual void OnDisable()
    {
        activeCashPanels.Remove(this);
    }
    #endregion

    #region Methods
    public virtual void InitView(Cash cash)
    {
        UpdateView(cash);
    }

    public virtual void UpdateView(Cash cash)
    {
        ItemAmount = cash.Amount;
    }

    // Where the coins fly in from (a transform or a point) is art only: the panel counts to the value.
    public virtual void SetValue(int value, Transform fromTransform, float duration, bool instant = false)
    {
        CountTo(value, duration, instant);
    }

    public virtual void SetValue(int value, Vector3 fromPosition, float duration, bool instant = false)
    {
        CountTo(value, duration, instant);
    }

    protected virtual void CountTo(int value, float duration, bool instant)
    {
        DOTween.Kill(this);

        // A duration of zero or less shows the value at once instead of starting a tween.
        if (instant || duration <= 0f)
        {
            ShowAmount(value);
            return;
        }

        DOTween.To(() => itemAmount, ShowAmount, value, duration).SetId(this);
    }

    protected virtual void ShowAmount(int amount)
    {
        itemAmount = amount;
        amountLabel.text = amount.ToString();
    }
    #endregion
}
