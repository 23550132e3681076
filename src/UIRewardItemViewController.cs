/*
 * Shows a shop item's Amount as plain text in its label.
 */
using UnityEngine;
using TMPro;

public class UIRewardItemViewController : IWBaseMonoBehaviour
{
    #region Fields
    [SerializeField]
    private TMP_Text amountLabel;
    #endregion

    #region Methods
    public virtual void UpdateView(ShopItem shopItem)
    {
        amountLabel.text = shopItem.Amount.ToString();
    }
    #endregion
}
