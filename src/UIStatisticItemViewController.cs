/*
 * One statistics row: it reads an integer stat by statUid from the current profile and shows it
 * beside a localized title.
 */
using UnityEngine;

using TMPro;

public class UIStatisticItemViewController : MonoBehaviour
{
	#region Variables

    [SerializeField] private string statUid;
    [SerializeField] private TMP_Text titleLabel;
    [SerializeField] private TMP_Text amountLabel;
	
    #endregion
    #region Handlers

    public virtual void UpdateView()
    {
        int tempValue = ProfileService.Current.Statistic.GetStat(statUid);
        
        amountLabel.text = tempValue.ToString();
        // The title key is title.stat. plus statUid; for example, statUid orders gives
        // title.stat.orders.
        titleLabel.text = IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid ("title.stat." + this.statUid, "no text");
    }

    public virtual void InitView()
    {
    }

    #endregion
}
