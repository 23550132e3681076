/*
 * Fills a purchase button with a title and the price of a shop item. On click it passes that item
 * to the callback given by the last UpdateView. Real-money prices show the store's formatted text
 * when that text is not empty; every other price shows TargetPriceAmount as a number.
 */
using System;
using UnityEngine;
using TMPro;

public class UIPurchaseButtonViewController : IWBaseMonoBehaviour
{
    #region Fields
    [SerializeField]
    private TMP_Text titleLabel;

    [SerializeField]
    private TMP_Text priceLabel;

    private IShopItem currentShopItem;
    private Action<IShopItem> onClick;
    #endregion

    #region Methods
    public virtual void UpdateView(IShopItem shopItem, string title, Action<IShopItem> onClick)
    {
        currentShopItem = shopItem;
        this.onClick = onClick;

        titleLabel.text = title;
        priceLabel.text = GetPriceText(shopItem.CurrentPrice);
    }

    // The target of the Button's click in the prefab.
    public virtual void OnPurchaseButtonEvent()
    {
        // A click before any UpdateView, or with a null callback, does nothing.
        if (onClick != null)
        {
            onClick(currentShopItem);
        }
    }

    protected virtual string GetPriceText(Price price)
    {
        if (price.Currency == Currency.Real && !string.IsNullOrEmpty(price.FormattedPrice))
        {
            return price.FormattedPrice;
        }

        return price.TargetPriceAmount.ToString();
    }
    #endregion
}
