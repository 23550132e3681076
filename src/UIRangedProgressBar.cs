/*
 * Shows progress toward a target as "current/target" text and as a bar that fills over 0.1
 * seconds.
 */
using UnityEngine;
using TMPro;

public class UIRangedProgressBar : MonoBehaviour
{
    #region Fields
    [SerializeField]
    private UISlicedProgressBar progressBar;

    [SerializeField]
    private TMP_Text valueLabel;
    #endregion

    #region Methods
    public virtual void UpdateView(int targetValue, int currentValue)
    {
        valueLabel.text = string.Format("{0}/{1}", currentValue, targetValue);
        // For example, 3 of 10 gives 0.3. A target of 0 or less shows a full bar instead of
        // dividing by it.
        progressBar.SetProgress(targetValue > 0 ? (float)currentValue / targetValue : 1f, 0.1f);
    }
    #endregion
}
