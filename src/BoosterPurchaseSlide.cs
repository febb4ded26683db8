/*
 * One purchasable booster bundle inside the purchase popup. Spawn instantiates the prefab under
 * the given parent, links it to the owning BoosterPurchaseControl and fills it from the product.
 * Amount, name and premium price are filled in only for consumable products. PurchaseSlide starts
 * a store purchase and, on success, tells the control to switch to its success state.
 */
using LANTAVAN.Localization;
using Purchasing;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

/// <summary>
/// A slide that details a booster bundle product.
/// </summary>
public class BoosterPurchaseSlide : UiControl
{
    #region Static Interface

    /// <summary>
    /// Spawns a slide using the given product and prefab.
    /// </summary>
    public static BoosterPurchaseSlide Spawn(BoosterPurchaseSlide prefab, Transform useParent, StoreProduct product, Sprite icon, BoosterPurchaseControl control)
    {
        BoosterPurchaseSlide newSlide = Instantiate(prefab);
        if (newSlide == null)
        {
            return null;
        }

        // Passing false keeps the prefab's local layout instead of its world position under the
        // new parent.
        newSlide.transform.SetParent(useParent, false);
        // The control must be set before Init, because PurchaseSlide later uses it to report a
        // successful purchase.
        newSlide._control = control;
        newSlide.Init(product, icon);

        return newSlide;
    }

    #endregion

    #region Editor

    [SerializeField]
    private Text _amountText;

    [SerializeField]
    private Image _boosterIcon;

    [SerializeField]
    private GameObject _saleTagObject;

    [SerializeField]
    private Text _saleTagText;

    [SerializeField]
    private Text _costText;

    [SerializeField]
    private Text _optionalNametag;

    #endregion

    #region Processes

    /// <summary>
    /// Initialises the slide.
    /// </summary>
    private void Init(StoreProduct product, Sprite icon)
    {
        _product = product;

        _boosterIcon.sprite = icon;

        // A non-consumable product gets only the icon; the amount, name and cost texts keep the
        // prefab's values.
        ConsumableProduct consumableProduct = product as ConsumableProduct;
        if (consumableProduct == null)
        {
            return;
        }

        // The localized "boosterPurchAmount" string is used as a format pattern with the bundle
        // amount as its argument.
        _amountText.text = string.Format(LocalizationMediator.Localize("boosterPurchAmount"), consumableProduct.Amount);
        if (_optionalNametag != null)
        {
            _optionalNametag.text = _product.GetDisplayName();
        }

        // A product that cannot be bought with Currency.Premium shows a cost of "0" instead of a
        // price.
        if (consumableProduct.IsPurchasable(Currency.Premium))
        {
            _costText.text = consumableProduct.Price(Currency.Premium).ToString();
        }
        else
        {
            _costText.text = "0";
        }

        _saleTagObject.SetActive(false);
    }

    /// <summary>
    /// Attempts to purchase the product.
    /// </summary>
    public void PurchaseSlide()
    {
        if (_product == null)
        {
            return;
        }

        // Only PurchaseResult.Succeeded changes the popup's state; any other result leaves the
        // product slides showing.
        Store.Purchase(_product, (result, receipt) =>
        {
            if (result == PurchaseResult.Succeeded)
            {
                if (_control != null)
                {
                    _control.SetState(BoosterPurchaseControl.SlideState.Success);
                }
            }
        });
    }

    #endregion

    #region Variables

    private Product _product;

    private BoosterPurchaseControl _control;

    #endregion
}
